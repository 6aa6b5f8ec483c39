/*
 * Drives the game through the host's text commands and checks rewarded videos, offline earnings
 * and the interstitial by the output text and the saved prefs. Play.Do returns the output of the
 * commands it runs, which the assertions search. CrashWithCash and AwayFor are shared setups that
 * several tests build on. AwayFor fakes time away by editing the prefs file between two starts,
 * and the tests that use it delete that file afterward.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Rewarded videos (X2, free upgrade), offline earnings, interstitial.</summary>
public class AdsTests
{
    /// <summary>Launches, kills the first enemy for its cash and crashes; the collect window shows.</summary>
    static void CrashWithCash(int tutorialSteps = 2)
    {
        // The 350 is the money the later Money checks start from, e.g. 350 plus the doubled $20
        // gives the 370 expected below.
        Play.Level(tutorialSteps, 350, seed: 3);
        Play.Do("tap TapArea", "wait 0.1");
        // Takes the first active object tagged Enemy and named Tank in hierarchy order; First
        // throws if there is none.
        GameObject enemy = Engine.Hierarchy().First(g => g.tag == "Enemy" && g.activeInHierarchy && g.name == "Tank");
        Probe.Hit(enemy, "Bomb");
        Probe.Hit(enemy, "Bomb");
        // A hit from an Enemy on the helicopter ends the run, and waiting 1.1 seconds lets the
        // collect window open.
        Probe.Hit(Play.Find("Helicopter"), "Enemy");
        Play.Do("wait 1.1");
    }

    [Fact]
    public void CollectX2ShowsAVideoWhoseRewardDoublesTheCash()
    {
        CrashWithCash();
        Assert.Contains("Text Rewards: $10", Play.Do("show"));
        string output = Play.Do("click X2Button", "wait 0.02", "show");
        Assert.Contains("Rewarded video shown", output);
        Assert.Contains("FB.LogAppEvent: RewardedVideo value=1 Place=X2 Reward, LevelNumber=0", output);
        Assert.Contains("Text Rewards: $20", output);
        // The X2 button must no longer appear after the rewards line, so a second doubling cannot
        // be offered.
        Assert.DoesNotContain("X2Button", output.Substring(output.IndexOf("Text Rewards")));
        Play.Do("click GetButton");
        Assert.Equal(370, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void FreeUpgradeCardShowsAVideoWhoseRewardRaisesItsLevelOnce()
    {
        Play.Level(2, 350, seed: 1);
        Assert.True(AdsManager.upgradeFree);
        // The order of these names must match AdsManager's upgradeRandom numbering; seed 1 fixes
        // which card is free.
        string card = new[] { "BombCount", "BombSize", "BoomRewards", "OfflineRewards" }[AdsManager.upgradeRandom];
        Assert.Contains("Text " + card + "AdsPrice: Free: watch a video", Play.Do("show"));
        string output = Play.Do("click " + card + "Card", "wait 0.1");
        Assert.Contains("FB.LogAppEvent: RewardedVideo value=1 Place=UpgradeSkill", output);
        Assert.Contains("FB.LogAppEvent: Upgrades value=1 UpgradeName=" + card, output);
        Assert.Equal(1, PlayerPrefs.GetInt(card + "_Level"));
        // Money stays at 350 because the level was paid for by the video rather than with cash.
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
        Assert.NotNull(Play.Find("Fireworks(Clone)"));
    }

    [Fact]
    public void RewardGoesToTheOfflineWindowBeforeTheFreeUpgrade()
    {
        string prefs = AwayFor(TimeSpan.FromHours(2), seed: 1);
        Assert.True(AdsManager.upgradeFree && CollectOffline.isActive);
        Play.Do("click X2OfflineButton", "wait 0.02");
        // A modifier of 2 shows the reward doubled the offline cash, and upgradeFree still being
        // true shows the free upgrade was left unspent.
        Assert.Equal(2, CollectOffline.cashForOfflineModifier);
        Assert.True(AdsManager.upgradeFree);
        File.Delete(prefs);
    }

    /// <summary>Plays, quits, sets the saved quit time back by away, and starts again.</summary>
    public static string AwayFor(TimeSpan away, int seed = 3, Action before = null)
    {
        string prefs = Path.GetTempFileName();
        Play.Start(seed, prefsFile: prefs);
        PlayerPrefs.SetInt("TutorialSteps", 2);
        Play.Do("wait 0.1");
        before?.Invoke();
        Play.Do("quit");
        string[] lines = File.ReadAllLines(prefs);
        // Only the QuitTime line is rewritten, e.g. a quit at 12:00 with two hours away becomes
        // 10:00; DateTime.Parse and ToString both use the current culture, so the value
        // round-trips.
        for (int i = 0; i < lines.Length; i++)
            if (lines[i].StartsWith("string\tQuitTime\t"))
                lines[i] = "string\tQuitTime\t" + (DateTime.Parse(lines[i].Split('\t')[2]) - away).ToString();
        File.WriteAllLines(prefs, lines);
        Play.Start(seed, prefsFile: prefs);
        Play.Do("wait 0.1");
        return prefs;
    }

    [Fact]
    public void TimeAwayPaysOfflineCashThatX2DoublesAndGetAdds()
    {
        string prefs = AwayFor(TimeSpan.FromHours(2));
        // Two hours away pay $100, and TapArea stays hidden while the offline window is open.
        Assert.Contains("Text OfflineRewards: $100", Play.Do("show"));
        Assert.Null(Play.Find("TapArea"));
        Assert.Contains("Text OfflineRewards: $200", Play.Do("click X2OfflineButton", "wait 0.02", "show"));
        Play.Do("click GetOfflineButton");
        Assert.Equal(350 + 200, PlayerPrefs.GetInt("Money"));
        Assert.NotNull(Play.Find("TapArea"));
        // Collecting removes QuitTime, so the next start pays nothing for the same absence.
        Assert.False(PlayerPrefs.HasKey("QuitTime"));
        File.Delete(prefs);
    }

    [Fact]
    public void OfflineCashIsCappedAtMaxHoursAndNeedsTenMinutes()
    {
        string prefs = AwayFor(TimeSpan.FromHours(30));
        // Thirty hours pay only $200, where two hours paid $100, so the cap is reached well before
        // thirty hours.
        Assert.Contains("Text OfflineRewards: $200", Play.Do("show"));
        File.Delete(prefs);
        prefs = AwayFor(TimeSpan.FromMinutes(9));
        Assert.Null(Play.Find("OfflineWindow"));
        Assert.NotNull(Play.Find("TapArea"));
        File.Delete(prefs);
    }

    [Fact]
    public void PauseAndResumeSaveTheQuitTime()
    {
        Play.Level(2);
        Play.Do("pause");
        Assert.True(PlayerPrefs.HasKey("QuitTime"));
        PlayerPrefs.DeleteKey("QuitTime");
        Play.Do("resume");
        Assert.True(PlayerPrefs.HasKey("QuitTime"));
    }

    [Fact]
    public void InterstitialShowsOnlyOnceItsTimeHasPassedAfterTheTutorial()
    {
        CrashWithCash(tutorialSteps: 1);
        // With tutorial step 1 neither an ad is shown nor a time saved; with step 3 the first
        // collect only stores InterstitialTime.
        Assert.DoesNotContain("Interstitial", Play.Do("click GetButton"));
        Assert.False(PlayerPrefs.HasKey("InterstitialTime"));
        CrashWithCash(tutorialSteps: 3);
        Assert.DoesNotContain("Interstitial", Play.Do("click GetButton"));
        Assert.True(PlayerPrefs.HasKey("InterstitialTime"));
        Play.Do("wait 0.1");
        string saved = PlayerPrefs.GetString("InterstitialTime");
        Play.Do("click CloseVipButton");
        Probe.Hit(Play.Find("Helicopter"), "Enemy");
        Play.Do("wait 1.1");
        Assert.DoesNotContain("Interstitial", Play.Do("click GetButton"));
        // Moving the saved time 45 seconds earlier makes enough time pass, so the next collect
        // shows the ad that the unmoved time did not.
        PlayerPrefs.SetString("InterstitialTime", (DateTime.Parse(saved) - TimeSpan.FromSeconds(45)).ToString());
        Play.Do("wait 0.1", "click CloseVipButton");
        Probe.Hit(Play.Find("Helicopter"), "Enemy");
        Play.Do("wait 1.1");
        Assert.Contains("Interstitial ad shown", Play.Do("click GetButton"));
    }
}
