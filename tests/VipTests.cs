/*
 * Tests the VIP subscription: when its window shows, that the store completes a purchase only
 * after Store.PayNextPurchase, and what VIP changes. With VIP, a tap drops two bombs but counts
 * one, no interstitial runs, offline cash doubles and the VIP skin can be picked. Revisit brings
 * the player back to the level through a crash and the collect window, so the checks made on each
 * visit run again.
 */
using System;
using System.Linq;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>The VIP subscription and the perks that rest on Vip, each behind a paid purchase.</summary>
public class VipTests
{
    /// <summary>Crashes, collects and so opens the level again: one more visit.</summary>
    static string Revisit()
    {
        Probe.Hit(Play.Find("Helicopter"), "Enemy");
        // The 1.1 s wait lets the collect window open before Get reloads the level.
        return Play.Do("wait 1.1", "click GetButton", "wait 0.1");
    }

    /// <summary>The test's own call makes the store pay, then the VIP window's subscribe is clicked.</summary>
    static string Subscribe()
    {
        // Without this call, the store fails the purchase, as the first test shows.
        Store.PayNextPurchase();
        return Play.Do("click SubscribeButton", "click SubscribeVipButton", "wait 0.02");
    }

    [Fact]
    public void WindowShowsOnTheFirstVisitThenEveryThirdAndTheStoreRefusesUnpaid()
    {
        Play.Level(3);
        Assert.NotNull(Play.Find("VipWindow"));
        Assert.Null(Play.Find("TapArea"));
        Assert.Contains("Store: purchase of vip_subscription failed", Play.Do("click SubscribeVipButton"));
        Assert.False(PlayerPrefs.HasKey("Vip"));
        Play.Do("click CloseVipButton");
        bool[] shown = new bool[3];
        for (int i = 0; i < 3; i++)
        {
            Revisit();
            // After the first visit, the window stays hidden twice and shows on the third visit.
            shown[i] = Play.Find("VipWindow") != null;
            Play.Do("click CloseVipButton");
        }
        Assert.Equal(new[] { false, false, true }, shown);
    }

    [Fact]
    public void PaidPurchaseSetsVipAndHidesTheButtonAndWindow()
    {
        Play.Level(2);
        Assert.Contains("SUBSCRIPTION ACTIVATED", Subscribe());
        Assert.Equal(1, PlayerPrefs.GetInt("Vip"));
        Assert.Null(Play.Find("VipWindow"));
        Assert.Null(Play.Find("SubscribeButton"));
    }

    [Fact]
    public void VipDropsTwoBombsATapForOneAndSeesNoInterstitial()
    {
        Play.Level(3);
        Subscribe();
        string output = Revisit();
        Assert.DoesNotContain("Interstitial", output);
        Assert.False(PlayerPrefs.HasKey("InterstitialTime"));
        Play.Do("tap TapArea", "wait 0.1", "tap TapArea");
        // One tap after launch drops two bombs but uses only one, so 3 becomes 2.
        Assert.Equal(2, Engine.Hierarchy().Count(g => g.name == "Bomb(Clone)"));
        Assert.Contains("Bombs: 2", Play.Do("show"));
    }

    [Fact]
    public void VipDoublesOfflineCash()
    {
        // After two hours away with VIP, the offline reward reads $200.
        string prefs = AdsTests.AwayFor(TimeSpan.FromHours(2), before: () => { Subscribe(); Revisit(); });
        Assert.Contains("Text OfflineRewards: $200", Play.Do("show"));
        // The prefs file made for the away period is deleted so that later tests don't load it.
        File.Delete(prefs);
    }

    [Fact]
    public void VipSkinIsPickable()
    {
        Play.Level(3);
        Subscribe();
        Revisit();
        Assert.Contains("Button PickButton", Play.Do("click SkinsButton", "drag SkinsStrip -1200", "wait 1", "show"));
    }
}
