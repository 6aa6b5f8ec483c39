/*
 * Checks the start and the menu before launch: which scene the saved level opens, what the first
 * tap changes, upgrade cards and prices, the derived bomb size and jump speed, the tutorial steps,
 * and swapping between windows and the game.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Start, launch, upgrades, tutorial, windows and links.</summary>
public class StartTests
{
    [Fact]
    public void FirstRunOpensTheLevelWithStartMoneyBombsAndTheFirstStep()
    {
        Play.Start();
        // The start scene loads the level and unloads itself, and scene 2 holds level 0.
        Assert.Contains("Scene Unloaded 1", Play.Do("wait 0.1"));
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(350, PlayerPrefs.GetInt("Money"));
        string screen = Play.Do("show");
        Assert.Contains("Text BombCounter: Bombs: 3", screen);
        Assert.Contains("Text TutorialStep0: Tap to launch the helicopter", screen);
        Assert.DoesNotContain("MoneyCounter", screen);
    }

    [Fact]
    public void SavedLevelOpensItsOwnScene()
    {
        Play.Start();
        PlayerPrefs.SetInt("Level", 1);
        Play.Do("wait 0.1");
        // A saved Level of 1 opens scene 3, whose bases start at EnemyBase4.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Find("EnemyBase4"));
    }

    [Fact]
    public void FirstTapLaunchesAndShowsTheBaseMeter()
    {
        Play.Level(2);
        string output = Play.Do("tap TapArea", "wait 0.1");
        // The first tap animates the side buttons away, moves the tutorial to step 3 and turns on
        // the helicopter's physics.
        Assert.Contains("Animation played: RightButtons", output);
        Assert.Contains("Animation played: LeftButtons", output);
        Assert.Equal(3, PlayerPrefs.GetInt("TutorialSteps"));
        Assert.True(Play.Find("Helicopter").GetComponent<Rigidbody2D>().simulated);
        string screen = Play.Do("show");
        Assert.DoesNotContain("SubscribeButton", screen);
        Assert.DoesNotContain("TutorialStep", screen);
        Assert.Contains("Text BaseName: Enemy Base 1 / 3", screen);
        Assert.Matches("Text BaseDistance: \\d+m", screen);
    }

    [Fact]
    public void BuyingAnUpgradeTakesMoneyRaisesLevelAndPrice()
    {
        // With seed 3, the upgrade is not free, so the card charges: 350 − 150 = 200. The next
        // price is 230 and the bomb count rises from 3 to 4.
        Play.Level(2, 350, seed: 3);
        Assert.False(AdsManager.upgradeFree);
        Assert.Contains("Text BombCountPrice: $150", Play.Do("show"));
        string output = Play.Do("click BombCountCard", "wait 0.1", "show");
        Assert.Equal(200, PlayerPrefs.GetInt("Money"));
        Assert.Equal(1, PlayerPrefs.GetInt("BombCount_Level"));
        Assert.Contains("Text BombCountPrice: $230", output);
        Assert.Contains("Text BombCounter: Bombs: 4", output);
        Assert.Contains("FB.LogAppEvent: Upgrades value=1 UpgradeName=BombCount", output);
        Assert.NotNull(Play.Find("Fireworks(Clone)"));
        Assert.Equal(4, PlayerPrefs.GetInt("BombCount"));
    }

    [Fact]
    public void UnaffordableCardFadesAndItsClickTakesNothing()
    {
        Play.Level(2, 100, seed: 3);
        // With 100 money the $150-level card is faded, and clicking it only animates the money
        // counter.
        Assert.Contains("Image BombSizeFade", Play.Do("show"));
        Assert.Contains("Animation played: MoneyCounter", Play.Do("click BombSizeCard"));
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.Equal(0, PlayerPrefs.GetInt("BombSize_Level"));
    }

    [Fact]
    public void BombPowerLevelRaisesBombSizeAndJumpSpeedByATwentieth()
    {
        Play.Start();
        PlayerPrefs.SetInt("BombSize_Level", 4);
        Play.Do("wait 0.2");
        // Level 4 gives a bomb size of 1 + 4/20 = 1.2 and a jump speed of 5 + 4/20 = 5.2.
        Assert.Equal(1.2f, PlayerPrefs.GetFloat("BombSize"), 3);
        Assert.Equal(5.2f, PlayerPrefs.GetFloat("JumpSpeed"), 3);
        PlayerPrefs.SetInt("BombSize_Level", 12);
        Play.Do("wait 0.1");
        // That rule would give 5.6 at level 12, but 5.5 is expected, so the jump speed falls short
        // of the straight rule by then.
        Assert.Equal(5.5f, PlayerPrefs.GetFloat("JumpSpeed"), 3);
    }

    [Theory]
    [InlineData(0, "Tap to launch the helicopter", false, false)]
    [InlineData(1, "Tap again to drop a bomb", true, false)]
    [InlineData(2, "Buy upgrades with your cash", true, true)]
    public void EachTutorialStepShowsItsTextAndHidesWhatItHides(int step, string text, bool money, bool sideButtons)
    {
        // Money shows from step 1 on, and the side buttons from step 2 on.
        string screen = Play.Level(step) + Play.Do("show");
        Assert.Contains("TutorialStep" + step + ": " + text, screen);
        Assert.Equal(money, screen.Contains("Text MoneyCounter: $350"));
        Assert.Equal(sideButtons, screen.Contains("Button BombCountCard"));
        Assert.Equal(sideButtons, screen.Contains("Button SubscribeButton"));
        Assert.DoesNotContain("TutorialComplete", screen);
    }

    [Fact]
    public void LastTutorialStepLogsCompletionOnce()
    {
        string output = Play.Level(3) + Play.Do("show");
        Assert.Contains("FB.LogAppEvent: TutorialComplete value=none", output);
        Assert.Contains("TutorialStep3: Destroy the enemy bases", output);
        // Completion is logged on reaching step 3, and loading step 4 does not log it again.
        Assert.DoesNotContain("TutorialComplete", Play.Level(4));
    }

    [Fact]
    public void WindowsSwapWithTheGameAndThePrivacyLinkOpens()
    {
        Play.Level(2);
        Play.Do("click SkinsButton");
        Assert.Null(Play.Find("TapArea"));
        Assert.NotNull(Play.Find("SkinsWindow"));
        Play.Do("click CloseSkinsButton");
        Assert.NotNull(Play.Find("TapArea"));
        Assert.Null(Play.Find("SkinsWindow"));
        Assert.Contains("OpenURL: https://privacy.example/policy", Play.Do("click PrivacyButton"));
        // A name with no active object is reported instead of clicked.
        Assert.Contains("No active object Nothing", Play.Do("click Nothing"));
    }
}
