/*
 * Shows the end-of-flight reward. Destroyed bases add their price to the static cashForLevel. Once
 * GameArrangement.clicked is set, this window shows that sum with the x2 modifier and the
 * boom-rewards bonus, and it publishes cashForLevelWithBonus for Buttons.GetMoneyButton.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectWindow : MonoBehaviour
{
    public static bool showX2Button;
    public static bool isActive;
    public static int cashForLevel;
    public static int cashForLevelWithBonus;
    public static int cashForLevelModifier;
    public GameObject rewards;
    public GameObject bonus;
    public GameObject getMoneyButton;
    public GameObject getX2Button;
    public GameObject buttonsManager;

    bool knowBoomRewardsLevel;
    bool knowCashToGive;

    /// <summary>
    /// Resets the shared statics, which outlive scene loads, and leaves the window inactive until
    /// it is shown.
    /// </summary>
    void Awake()
    {
        isActive = false;
        this.gameObject.SetActive(true);
        cashForLevel = 0;
        cashForLevelModifier = 1;
        showX2Button = true;
        this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The knowBoomRewardsLevel latch reads the upgrade level once, stores 1 + level / 5 as
        // "BoomRewards" and places the reward text to fit the optional bonus line.
        if (GameArrangement.clicked && !knowBoomRewardsLevel)
        {
            if (PlayerPrefs.GetInt("BoomRewards_Level") > 0)
            {
                PlayerPrefs.SetFloat("BoomRewards", 1f + (float)PlayerPrefs.GetInt("BoomRewards_Level") / 5);
                rewards.transform.localPosition = new Vector3(0f,-1f,0f);
                bonus.transform.localPosition = new Vector3(0f, -55f, 0f);
                bonus.SetActive(true);
            }
            else
            {
                PlayerPrefs.SetFloat("BoomRewards", 1f);
                rewards.transform.localPosition = new Vector3(0f, -23f, 0f);
            }
            knowBoomRewardsLevel = true;
        }
        if (this.gameObject.activeSelf && GameArrangement.clicked)
        {
            isActive = true;
            rewards.GetComponent<Text>().text = "$" + cashForLevel * cashForLevelModifier;
            // Rounded up: 15 cash, a modifier of 2 and a multiplier of 1.2 give ceil(36) = 36, so
            // the bonus line shows +$6.
            cashForLevelWithBonus = (int)Mathf.Ceil(cashForLevel * cashForLevelModifier * PlayerPrefs.GetFloat("BoomRewards"));
            bonus.GetComponent<Text>().text = "+$" + (cashForLevelWithBonus - cashForLevel * cashForLevelModifier);
            knowCashToGive = true;
            // The x2 offer disappears once used, when nothing was earned, or when showX2Button is
            // cleared.
            if (cashForLevelModifier == 2 || cashForLevel == 0 || (!showX2Button))
            {
                if (getX2Button.activeSelf)
                {
                    getMoneyButton.transform.localPosition = new Vector3(0f, getMoneyButton.transform.localPosition.y, getMoneyButton.transform.localPosition.z);
                    getX2Button.SetActive(false);
                }
            }
            // When a new level has been unlocked, the money is collected at once through
            // Buttons.GetMoneyButton, which then opens the skin or level window.
            if (EnemyBase.showLevelWindow)
            {
                buttonsManager.GetComponent<Buttons>().GetMoneyButton();
            }
        }
    }
}
