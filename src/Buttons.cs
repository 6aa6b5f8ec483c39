/*
 * Handles the game's UI buttons. It pays out level and offline rewards and chooses the next scene
 * or window. It also sells four upgrades that are stored as PlayerPrefs levels: each paid upgrade
 * spends "Money", raises that upgrade's level, speeds the helicopter slightly, plays fireworks and
 * logs an analytics event. When AdsManager marks the tapped upgrade as free, a video is shown
 * instead, and Update applies that upgrade once freeUpgradeInButtons is set, using
 * AdsManager.upgradeRandom to pick which one.
 */
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    public GameObject gameArr;
    public GameObject helicopter;
    public GameObject world;
    public GameObject comingSoon;
    public GameObject completePrev;
    public GameObject skinsWindow;
    public GameObject skinsBG;
    public GameObject skinPicked;
    public GameObject tutorial;
    public GameObject leftButtons;
    public GameObject rightButtons;
    public GameObject miniMap;
    public GameObject baseMeter;
    public GameObject moneyCounter;
    public GameObject bombCounter;
    public GameObject newSkinWindow;
    public GameObject collectWindow;
    public GameObject newLevelWindow;
    public GameObject offlineCollectWindow;
    public GameObject adsManager;
    public GameObject fireworks;
    GameObject fireworksInst;

    /// <summary>
    /// Static so other classes can request the free upgrade and so it outlives scene loads; Start
    /// clears it so a request cannot carry over, and Update consumes it within one frame.
    /// </summary>
    public static bool freeUpgradeInButtons;

    void Start()
    {
        freeUpgradeInButtons = false;
    }
    /// <summary>
    /// Credits the offline reward as computed by CollectOffline, with its bonus and any x2 already
    /// included, then removes "QuitTime", hides the offline window and shows the game arrangement
    /// again.
    /// </summary>
    public void GetOfflineMoney()
    {
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + CollectOffline.cashForOfflineWithBonus);
        PlayerPrefs.DeleteKey("QuitTime");
        gameArr.SetActive(true);
        CollectOffline.isActive = false;
        offlineCollectWindow.SetActive(false);
    }
    /// <summary>
    /// Credits the level reward computed by CollectWindow. Scene 1 is reloaded only when neither a
    /// new skin nor a new level is pending; a pending skin takes precedence over a pending level,
    /// and its flag is cleared here.
    /// </summary>
    public void GetMoneyButton()
    {
        PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + CollectWindow.cashForLevelWithBonus);
        CollectWindow.isActive = false;
        Resources.UnloadUnusedAssets();
        if (!EnemyBase.showNewSkinWindowSwitcher && !EnemyBase.showLevelWindow)
        {
            SceneManager.LoadScene(1);
        }
        else if (EnemyBase.showNewSkinWindowSwitcher)
        {
            newSkinWindow.SetActive(true);
            EnemyBase.showNewSkinWindowSwitcher = false;
            collectWindow.SetActive(false);
        }
        else
        {
            newLevelWindow.SetActive(true);
            collectWindow.SetActive(false);
        }
    }
    /// <summary>
    /// Only sets the multiplier; CollectWindow.Update reads it every frame, so the shown reward
    /// doubles and the x2 button hides on the next frame.
    /// </summary>
    public void GetX2MoneyButton()
    {
        CollectWindow.cashForLevelModifier = 2;
    }
    /// <summary>
    /// Equips the skin index that EnemyBase.CheckNewSkinAvailable stored under "SkinToGive", then
    /// reloads scene 1.
    /// </summary>
    public void EquipNewSkin()
    {
        PlayerPrefs.SetInt("CurrentSkin", PlayerPrefs.GetInt("SkinToGive"));
        EnemyBase.showNewSkinWindowSwitcher = false;
        SceneManager.LoadScene(1);
    }
    public void OpenNextLevel()
    {
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level") + 1);
        SceneManager.LoadScene(1);
    }
    public void OpenPrivacyPolicy()
    {
        Application.OpenURL("https://privacy.example/policy");
    }

    /// <summary>
    /// Charges for a bomb-count upgrade unless AdsManager flags upgrades as free and upgradeRandom
    /// selects this one (0); in that case a video plays and nothing is charged here. With too
    /// little money, the money counter's animation plays instead.
    /// </summary>
    public void BuyBombCount(GameObject button)
    {
        if (!AdsManager.upgradeFree || AdsManager.upgradeRandom != 0)
        {
            if (PlayerPrefs.GetInt("Money") >= PlayerPrefs.GetInt("BombCount_Price"))
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("BombCount_Price"));
                PlayerPrefs.SetInt("BombCount_Level", PlayerPrefs.GetInt("BombCount_Level") + 1);
                // The label is written as curBombs + 1 because this method only saves the new
                // level and does not update GameArrangement's count.
                bombCounter.GetComponent<Text>().text = "Bombs: " + (gameArr.GetComponent<GameArrangement>().curBombs + 1).ToString();
                // Every upgrade, paid or free, adds the same 0.00075 to the helicopter speed.
                gameArr.GetComponent<GameArrangement>().helicSpeed += 0.00075f;
                fireworksInst = Instantiate(fireworks, helicopter.transform.position, Quaternion.identity, world.transform);
                LogUpgradesEvent("BombCount", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
            }
            else
            {
                moneyCounter.GetComponent<Animation>().Play();
            }
        }
        else
        {
            adsManager.GetComponent<AdsManager>().ShowVideo();
        }
    }
    /// <summary>
    /// Same flow as BuyBombCount for bomb size, which is free when upgradeRandom is 1; no label
    /// changes here.
    /// </summary>
    public void BuyBombSize(GameObject button)
    {
        if (!AdsManager.upgradeFree || AdsManager.upgradeRandom != 1)
        {
            if (PlayerPrefs.GetInt("Money") >= PlayerPrefs.GetInt("BombSize_Price"))
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("BombSize_Price"));
                PlayerPrefs.SetInt("BombSize_Level", PlayerPrefs.GetInt("BombSize_Level") + 1);
                gameArr.GetComponent<GameArrangement>().helicSpeed += 0.00075f;
                fireworksInst = Instantiate(fireworks, helicopter.transform.position, Quaternion.identity, world.transform);
                LogUpgradesEvent("BombSize", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
            }
            else
            {
                moneyCounter.GetComponent<Animation>().Play();
            }
        }
        else
        {
            adsManager.GetComponent<AdsManager>().ShowVideo();
        }
    }
    /// <summary>
    /// Same flow for boom rewards (free when upgradeRandom is 2); the level feeds the multiplier
    /// that CollectWindow computes as 1 + level / 5.
    /// </summary>
    public void BuyBoomRewards(GameObject button)
    {
        if (!AdsManager.upgradeFree || AdsManager.upgradeRandom != 2)
        {
            if (PlayerPrefs.GetInt("Money") >= PlayerPrefs.GetInt("BoomRewards_Price"))
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("BoomRewards_Price"));
                PlayerPrefs.SetInt("BoomRewards_Level", PlayerPrefs.GetInt("BoomRewards_Level") + 1);
                gameArr.GetComponent<GameArrangement>().helicSpeed += 0.00075f;
                fireworksInst = Instantiate(fireworks, helicopter.transform.position, Quaternion.identity, world.transform);
                LogUpgradesEvent("BoomRewards", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
            }
            else
            {
                moneyCounter.GetComponent<Animation>().Play();
            }
        }
        else
        {
            adsManager.GetComponent<AdsManager>().ShowVideo();
        }
    }

    /// <summary>
    /// Same flow for offline rewards (free when upgradeRandom is 3); the level feeds the multiplier
    /// that CollectOffline computes as 1 + level / 5.
    /// </summary>
    public void BuyOfflineRewards(GameObject button)
    {
        if (!AdsManager.upgradeFree || AdsManager.upgradeRandom != 3)
        {
            if (PlayerPrefs.GetInt("Money") >= PlayerPrefs.GetInt("OfflineRewards_Price"))
            {
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") - PlayerPrefs.GetInt("OfflineRewards_Price"));
                PlayerPrefs.SetInt("OfflineRewards_Level", PlayerPrefs.GetInt("OfflineRewards_Level") + 1);
                gameArr.GetComponent<GameArrangement>().helicSpeed += 0.00075f;
                fireworksInst = Instantiate(fireworks, helicopter.transform.position, Quaternion.identity, world.transform);
                LogUpgradesEvent("OfflineRewards", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
            }
            else
            {
                moneyCounter.GetComponent<Animation>().Play();
            }
        }
        else
        {
            adsManager.GetComponent<AdsManager>().ShowVideo();
        }
    }

    public void ComingSoon(GameObject level)
    {
        Instantiate(comingSoon, level.transform);
    }
    public void CompletePrev(GameObject level)
    {
        Instantiate(completePrev, level.transform);
    }
    /// <summary>
    /// The game arrangement and the window are toggled in opposite directions so only one of them
    /// is shown; CloseWindow reverses this.
    /// </summary>
    public void OpenWindow(GameObject window)
    {
        gameArr.SetActive(false);
        window.SetActive(true);
    }
    public void CloseWindow(GameObject window)
    {
        gameArr.SetActive(true);
        window.SetActive(false);
    }

    /// <summary>
    /// valToSum is passed to the analytics call as a float value to sum; every caller in this class
    /// passes 1.
    /// </summary>
    public void LogUpgradesEvent(string upgradeName, int levelNumber, string baseName, double valToSum)
    {
        var parameters = new Dictionary<string, object>();
        parameters["UpgradeName"] = upgradeName;
        parameters["LevelNumber"] = levelNumber;
        parameters["BaseName"] = baseName;
        FB.LogAppEvent("Upgrades", (float)valToSum, parameters);
    }

    /// <summary>
    /// Applies a free upgrade without touching "Money". The shared speed boost and fireworks come
    /// first, then the level increase and event chosen by upgradeRandom: 0 for bomb count, 1 for
    /// bomb size, 2 for boom rewards, 3 for offline rewards, and any other value changes no level.
    /// Clearing the flag afterwards grants the upgrade only once.
    /// </summary>
    void Update()
    {
        if (freeUpgradeInButtons)
        {
            gameArr.GetComponent<GameArrangement>().helicSpeed += 0.00075f;
                fireworksInst = Instantiate(fireworks, helicopter.transform.position, Quaternion.identity, world.transform);
            switch (AdsManager.upgradeRandom)
            {
                case 0:
                    PlayerPrefs.SetInt("BombCount_Level", PlayerPrefs.GetInt("BombCount_Level") + 1);
                    bombCounter.GetComponent<Text>().text = "Bombs: " + (gameArr.GetComponent<GameArrangement>().curBombs+1).ToString();
                    LogUpgradesEvent("BombCount", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
                    break;
                case 1:
                    PlayerPrefs.SetInt("BombSize_Level", PlayerPrefs.GetInt("BombSize_Level") + 1);
                    LogUpgradesEvent("BombSize", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
                    break;
                case 2:
                    PlayerPrefs.SetInt("BoomRewards_Level", PlayerPrefs.GetInt("BoomRewards_Level") + 1);
                    LogUpgradesEvent("BoomRewards", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
                    break;
                case 3:
                    PlayerPrefs.SetInt("OfflineRewards_Level", PlayerPrefs.GetInt("OfflineRewards_Level") + 1);
                    LogUpgradesEvent("OfflineRewards", PlayerPrefs.GetInt("Level"), PlayerPrefs.GetString("NextBase"), 1);
                    break;
                default:
                    break;
            }
            freeUpgradeInButtons = false;
        }
    }
}
