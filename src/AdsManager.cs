/*
 * Runs AdMob ads for the game. Awake starts the SDK, Start loads one interstitial and the shared
 * rewarded video, and the public Show methods display them. Interstitials are spaced out by a time
 * saved in PlayerPrefs and are never shown to VIP players. A finished rewarded video doubles
 * collected cash or grants a free upgrade, logs a Facebook app event and loads the next video.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using GoogleMobileAds.Api;
using UnityEngine;

public class AdsManager : MonoBehaviour
{    
    [SerializeField]
    private string appID = "YOUR_ADMOB_APP_ID";
    [SerializeField]
    private string interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
    [SerializeField]
    private string rewardedID = "YOUR_REWARDED_AD_UNIT_ID";

    private RewardBasedVideoAd rewardedVideo;
    private InterstitialAd interstitial;

    private TimeSpan ts;

    /// <summary>
    /// Minimum gap in seconds between interstitials, which only matters while less than a minute
    /// has passed.
    /// </summary>
    public int secondsToInterstitial;
    public int freeUpgradeChance;

    public GameObject buttonsManager;
    public GameObject collectWindow;
    public GameObject offlineWindow;

    /// <summary>
    /// Static so other scripts can read them: upgradeRandom is 0 to 3, and upgradeFree says whether
    /// a free upgrade is on offer.
    /// </summary>
    public static int upgradeRandom;
    public static bool upgradeFree;

    private int curLevel;

    void Awake()
    {
        appID = "YOUR_ADMOB_APP_ID";
        interstitialID = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        rewardedID = "YOUR_REWARDED_AD_UNIT_ID";
        MobileAds.Initialize(appID);
    }
    void Start()
    {
        curLevel = PlayerPrefs.GetInt("Level");

        upgradeFree = false;
        // Casting the float to int drops the fraction, so a roll of 3.7 becomes 3.
        upgradeRandom = (int)UnityEngine.Random.Range(0, 3.99f);
        // With freeUpgradeChance 20, a roll of 12.5 offers the upgrade and 20.1 does not. Players
        // before tutorial step 2 never get the offer.
        if (UnityEngine.Random.Range(0.0f, 100.0f) <= freeUpgradeChance && PlayerPrefs.GetInt("TutorialSteps") >= 2)
        {
            upgradeFree = true;
        }
        rewardedVideo = RewardBasedVideoAd.Instance;

        RequestGameOverInterstitial();

        rewardedVideo.OnAdRewarded += HandleRewardedVideoReward;

        RequestRewardedVideo();
    }

    public void RequestGameOverInterstitial()
    {
        interstitial = new InterstitialAd(interstitialID);
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();
        interstitial.LoadAd(request);
    }

    public void ShowInterstitial()
    {
        // Nothing happens if the ad has not loaded or the player is VIP (Vip == 1).
        if (interstitial.IsLoaded() && PlayerPrefs.GetInt("Vip") != 1)
        {
            // The first call only stores the time, once the tutorial is past step 2, so no ad can
            // show until a later call.
            if (PlayerPrefs.HasKey("InterstitialTime"))
            {
                ts = DateTime.Now - DateTime.Parse(PlayerPrefs.GetString("InterstitialTime"));
                // Any gap of a minute or more passes. With secondsToInterstitial 30, a 45-second
                // gap shows the ad and a 20-second gap does not.
                if (ts.Days > 0 || ts.Hours > 0 || ts.Minutes > 0 || ts.Seconds > secondsToInterstitial)
                {
                    interstitial.Show();
                    PlayerPrefs.SetString("InterstitialTime", DateTime.Now.ToString());
                }                    
            }
            else if (PlayerPrefs.GetInt("TutorialSteps") > 2 && PlayerPrefs.GetInt("Vip") != 1) PlayerPrefs.SetString("InterstitialTime", DateTime.Now.ToString());       
        }            
    }

    private void RequestRewardedVideo()
    {
        AdRequest request = new AdRequest.Builder().AddTestDevice("YOUR_TEST_DEVICE_ID").Build();        
        rewardedVideo.LoadAd(request, rewardedID);        
    }

    public void ShowVideo()
    {
        if (rewardedVideo.IsLoaded()) {            
            rewardedVideo.Show();
        }
    }

    public void HandleRewardedVideoReward(object sender, Reward args)
    {
        // Only one reward applies, checked in this order: level collect, then offline earnings,
        // then the free upgrade.
        if (CollectWindow.isActive == true) {
            CollectWindow.showX2Button = false;
            CollectWindow.cashForLevelModifier = 2;

            LogRewardedVideoEvent("X2 Reward", curLevel, 1d);
        }
        else if (CollectOffline.isActive == true)
        {            
            CollectOffline.cashForOfflineModifier = 2;
            CollectOffline.showX2Button = false;

            LogRewardedVideoEvent("X2 Offline", curLevel, 1d);
        }
        else if (upgradeFree == true) {
            upgradeFree = false;
            Buttons.freeUpgradeInButtons = true;

            LogRewardedVideoEvent("UpgradeSkill", curLevel, 1d);
        }

        // This runs after every reward, even when no branch matched, so the next ShowVideo has a
        // video loading.
        RequestRewardedVideo();
    }

    public void LogRewardedVideoEvent(string place, int levelNumber, double valToSum)
    {
        var parameters = new Dictionary<string, object> { { "Place", place }, { "LevelNumber", levelNumber } };
        FB.LogAppEvent("RewardedVideo", (float)valToSum, parameters);        
    }

    void OnDestroy()
    {
        if (interstitial != null) interstitial.Destroy();
        // RewardBasedVideoAd.Instance is shared, so the handler is removed to stop rewards
        // reaching a destroyed object.
        rewardedVideo.OnAdRewarded -= HandleRewardedVideoReward;
    }
}
