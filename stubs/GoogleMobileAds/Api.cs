// Stand-in for the Google Mobile Ads SDK. No ad network is reached: LoadAd makes an ad ready, Show
// writes what was shown, and a rewarded video's Show raises OnAdRewarded once and is then no
// longer loaded until LoadAd again.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId) { }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) { return this; }
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class Reward : EventArgs
    {
        public string Type;
        public double Amount;
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { loaded = true; }
        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded) Console.WriteLine("Interstitial ad shown: " + adUnitId);
        }

        public void Destroy() { loaded = false; }
    }

    public class RewardBasedVideoAd
    {
        static RewardBasedVideoAd instance;
        bool loaded;
        string adUnitId;

        static RewardBasedVideoAd() { UnityEngine.Engine.ResetHook += () => instance = null; }

        public static RewardBasedVideoAd Instance { get { return instance ?? (instance = new RewardBasedVideoAd()); } }

        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            this.adUnitId = adUnitId;
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("Rewarded video shown: " + adUnitId);
            OnAdRewarded?.Invoke(this, new Reward { Type = "coins", Amount = 1 });
        }
    }
}
