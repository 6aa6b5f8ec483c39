/*
 * Drives level scenes through Play's text commands and checks the flight loop: launch and
 * scrolling, bomb drops with a cooldown, enemy sets spawned from the first living base's pack,
 * hits that cost enemies and bases health and pay cash, launcher missiles, crashes, fog and the
 * collect window. Each test starts fresh through Play.Start or Play.Level, then alternates
 * commands with assertions on scene objects, PlayerPrefs and the captured text of the screen.
 * Collisions are staged with Probe.Hit, which puts a tagged collider on the target and advances
 * one short wait, so tags passed together arrive in the same physics step.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Flight, bombing, enemies, bases, missiles, crash and collect.</summary>
public class FlightTests
{
    /// <summary>
    /// Reads the counter from the show dump; if the text is missing, the failed match yields an
    /// empty group and int.Parse throws, failing the test.
    /// </summary>
    static int Bombs() { return int.Parse(Regex.Match(Play.Do("show"), "Bombs: (\\d+)").Groups[1].Value); }

    /// <summary>
    /// Only active objects count, and spawned copies keep Unity's "(Clone)" suffix, so callers pass
    /// names such as "Bomb(Clone)".
    /// </summary>
    static GameObject[] Named(string name) { return Engine.Hierarchy().Where(g => g.name == name && g.activeInHierarchy).ToArray(); }

    [Fact]
    public void HelicopterFliesToMinusThreeThenTheWorldScrolls()
    {
        Play.Level(2);
        GameObject heli = Play.Find("Helicopter"), world = Play.Find("World");
        float miniStart = Play.Find("MiniPlayer").transform.localPosition.x;
        // Right after the launching tap, the base meter reads 18m.
        Assert.Equal(18, Meters(Play.Do("tap TapArea", "wait 0.02", "show")));
        Play.Do("wait 0.4");
        // About 0.42 s after the tap, the helicopter is still moving right on its own while the
        // world has not moved.
        Assert.InRange(heli.transform.position.x, -5.5f, -4.5f);
        Assert.Equal(0f, world.transform.position.x);
        Play.Do("wait 0.8");
        // Once the helicopter holds near x = -3, the scroll passes to the world, which moves left;
        // the sky's local x tracks the negated world offset.
        Assert.InRange(heli.transform.position.x, -3.1f, -2.9f);
        Assert.True(world.transform.position.x < -1f);
        Assert.Equal(-world.transform.position.x, Play.Find("Sky").transform.localPosition.x, 3);
        Assert.True(Play.Find("MiniPlayer").transform.localPosition.x > miniStart);
        // The meter has dropped from 18 to below 14 as the world scrolled.
        Assert.True(Meters(Play.Do("show")) < 14);
        GameObject[] clouds = Named("Cloud(Clone)");
        // Ten clouds run from local x -10 to 80, a span of 90, or 10 units apart if they are
        // evenly spaced.
        Assert.Equal(10, clouds.Length);
        Assert.Equal(-10f, clouds[0].transform.localPosition.x, 3);
        Assert.Equal(80f, clouds[9].transform.localPosition.x, 3);
    }

    [Fact]
    public void LaterTapsDropBombsWithACooldownUntilNoneAreLeft()
    {
        Play.Level(2);
        GameObject heli = Play.Find("Helicopter");
        // The first tap launches. The next two taps come in the same frame, and the cooldown lets
        // only one of them drop, so 3 bombs become 2.
        Play.Do("tap TapArea", "wait 0.3", "tap TapArea", "tap TapArea");
        Assert.Equal(2, Bombs());
        GameObject bomb = Named("Bomb(Clone)").Single();
        // A dropping tap also sets the upward velocity to 5, the jump speed with no upgrade.
        Assert.Equal(5f, heli.GetComponent<Rigidbody2D>().velocity.y, 3);
        float y = bomb.transform.position.y;
        // Taps 0.1 s apart are past the cooldown, so each one drops, and two more bring the count
        // to 0.
        Play.Do("wait 0.1", "tap TapArea", "wait 0.1", "tap TapArea", "wait 0.1");
        Assert.True(bomb.transform.position.y < y);
        Assert.Equal(0, Bombs());
        int dropped = Named("Bomb(Clone)").Length;
        Play.Do("tap TapArea");
        // With no bombs left, a tap adds no new bomb.
        Assert.Equal(dropped, Named("Bomb(Clone)").Length);
    }

    [Fact]
    public void SetsSpawnAheadFromTheFirstPackLandMoveAndBob()
    {
        Play.Level(2);
        Play.Do("wait 0.1");
        GameObject set = Named("MixedSet(Clone)").Single();
        Assert.Equal("SetsPack1", set.transform.parent.name);
        // After 0.1 s there is exactly one mixed set, parented to the first pack and placed ahead
        // at x ≈ 3.01.
        Assert.Equal(3.01f, set.transform.position.x, 2);
        GameObject tank = set.transform.GetChild(0).gameObject, flyer = set.transform.GetChild(1).gameObject;
        float x = tank.transform.position.x, flyerY = flyer.transform.localPosition.y;
        Play.Do("wait 1");
        Assert.Equal(-3.5f, tank.transform.position.y, 1);
        Assert.Null(tank.GetComponent<Rigidbody2D>());
        // During the one-second wait the tank has landed at y -3.5, lost its Rigidbody2D and slid
        // 1 unit left (0.02 × 50).
        Assert.Equal(x - 0.02f * 50, tank.transform.position.x, 2);
        // The flyer holds its height until the launching tap, then bobs.
        Assert.Equal(flyerY, flyer.transform.localPosition.y);
        Play.Do("tap TapArea", "wait 0.2");
        Assert.NotEqual(flyerY, flyer.transform.localPosition.y);
        // The later taps and waits let the spawn triggers bring in exactly one air set.
        Play.Do("wait 0.8", "tap TapArea", "wait 0.9", "tap TapArea", "wait 1", "tap TapArea", "wait 0.5");
        Assert.Single(Named("AirSet(Clone)"));
    }

    [Fact]
    public void AllSetsComeFromThePackOfTheFirstLivingBase()
    {
        Play.Start();
        // Zero HP together with the damaged flag counts as a destroyed base. Its object and
        // minimap marker go away, sets come from the second pack, the meter names base 2 of 3 and
        // NextBase is saved.
        PlayerPrefs.SetFloat("BaseHP_EnemyBase1", 0f);
        PlayerPrefs.SetInt("IsBaseDamaged_EnemyBase1", 1);
        Play.Do("wait 0.2");
        Assert.Null(Play.Find("EnemyBase1"));
        Assert.Null(Play.Find("MiniBase1"));
        Assert.Equal("SetsPack2", Engine.Hierarchy().First(g => g.name.EndsWith("Set(Clone)")).transform.parent.name);
        Assert.Contains("Enemy Base 2 / 3", Play.Do("tap TapArea", "show"));
        Assert.Equal("EnemyBase2", PlayerPrefs.GetString("NextBase"));
    }

    [Fact]
    public void SpawnTriggersGoOnWithEveryBaseDownAndAOneSetPack()
    {
        Play.Start();
        PlayerPrefs.SetInt("TutorialSteps", 2);
        for (int i = 1; i <= 3; i++)
        {
            PlayerPrefs.SetFloat("BaseHP_EnemyBase" + i, 0f);
            PlayerPrefs.SetInt("IsBaseDamaged_EnemyBase" + i, 1);
        }
        Play.Do("wait 0.06");
        EnemySpawner pack = Play.Find("SetsPack4").GetComponent<EnemySpawner>();
        // After the level loads, pack 4 is cut to its first set. With every base down, six
        // launch-and-wait rounds must log no exception and still spawn at least two ground sets.
        pack.setsAvailable = new[] { pack.setsAvailable[0] };
        string output = Play.Do("wait 0.1");
        for (int i = 0; i < 6; i++) output += Play.Do("tap TapArea", "wait 1");
        Assert.DoesNotContain("Exception", output);
        Assert.True(Named("GroundSet(Clone)").Length >= 2);
    }

    [Fact]
    public void EachHitTakesBombSizeFromAnEnemyAndTheLastPaysItsPrice()
    {
        Play.Level(2);
        // Level 10 gives a bomb size of 1.5 under the 1 + level/20 rule checked in StartTests.
        PlayerPrefs.SetInt("BombSize_Level", 10);
        Play.Do("wait 0.1");
        GameObject tank = Named("Tank").First();
        // A missile does no damage, so no HP bar appears yet.
        Probe.Hit(tank, "Missile");
        Assert.Null(Play.Find("TankHPBar"));
        Probe.Hit(tank, "Bomb");
        Assert.NotNull(Play.Find("TankHPBar"));
        // One bomb leaves a quarter of the tank's bar.
        Assert.Equal(0.25f, Play.Find("TankHP").transform.localScale.x, 3);
        // The explosion and the bomb land in the same step. The killing hit pays $10 once, shows a
        // floating cash text and leaves an explosion.
        Probe.Hit(tank, "Explosion", "Bomb");
        Assert.Equal(10, CollectWindow.cashForLevel);
        Assert.Equal("$10", Play.Find("CashText(Clone)").GetComponent<TextMesh>().text);
        Assert.Null(Play.Find("Tank"));
        Assert.NotNull(Play.Find("Explosion(Clone)"));
        GameObject flyer = Named("EnemyHelicopter").First();
        Play.Do("tap TapArea", "wait 0.3");
        // A flyer killed by the destroyer pays nothing, so the total stays at 10.
        Probe.Hit(flyer, "Destroyer");
        Assert.Equal(10, CollectWindow.cashForLevel);
        Assert.Null(Play.Find("EnemyHelicopter"));
    }

    [Fact]
    public void BaseHpIsKeptPerBaseAndADestroyedBasePaysAndCounts()
    {
        Play.Start();
        PlayerPrefs.SetFloat("BaseHP_EnemyBase1", 1.5f);
        PlayerPrefs.SetInt("IsBaseDamaged_EnemyBase1", 1);
        Play.Do("wait 0.1");
        GameObject enemyBase = Play.Find("EnemyBase1");
        // The bar scale is 1.5 / 4, so the base's full HP is 4.
        Assert.Equal(1.5f / 4f, Play.Find("BaseHP").transform.localScale.x, 3);
        // An enemy does no damage to a base, and a size-1 bomb takes 1: 1.5 becomes 0.5.
        Probe.Hit(enemyBase, "Enemy");
        Assert.Equal(1.5f, PlayerPrefs.GetFloat("BaseHP_EnemyBase1"));
        Probe.Hit(enemyBase, "Bomb");
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("BaseHP_EnemyBase1"));
        // The helicopter and the explosion together take the last 0.5, and HP ends at exactly 0.
        // The destroyed base pays 100, raises BasesDestroyed and logs two events.
        string output = Probe.Hit(enemyBase, "Helicopter", "Explosion");
        Assert.Equal(0f, PlayerPrefs.GetFloat("BaseHP_EnemyBase1"));
        Assert.Equal(100, CollectWindow.cashForLevel);
        Assert.Equal(1, PlayerPrefs.GetInt("BasesDestroyed"));
        Assert.Null(Play.Find("EnemyBase1"));
        Assert.Contains("FB.LogAppEvent: BasesDestroyed value=1 BaseName=EnemyBase1", output);
        Assert.Contains("FB.LogAppEvent: BaseDestroyed value=none baseName=EnemyBase1, levelNumber=0, flightNumber=0", output);
    }

    [Fact]
    public void LauncherMissileFliesLeftAndParksAtTheMissileDestroyer()
    {
        Play.Level(2);
        Play.Do("tap TapArea", "wait 0.5");
        // Half a second after launch, the launcher's first child missile is flying left at local y
        // 0.
        GameObject missile = Play.Find("TankLauncher").transform.GetChild(0).gameObject;
        Assert.True(missile.GetComponent<MissileBehavior>().enabled);
        Assert.True(missile.transform.localPosition.x < -1f);
        Assert.Equal(0f, missile.transform.localPosition.y);
        Play.Do("wait 1");
        // A second later it has stopped at local (0, 50) with its behaviour turned off.
        Assert.False(missile.GetComponent<MissileBehavior>().enabled);
        Assert.Equal(50f, missile.transform.localPosition.y);
        Assert.Equal(0f, missile.transform.localPosition.x);
        Probe.Hit(missile, "Bomb");
        // Unity's overloaded == makes a destroyed object equal null, while the C# reference itself
        // stays non-null.
        Assert.True(missile == null);
        Assert.NotNull(Play.Find("Explosion(Clone)"));
    }

    [Fact]
    public void CrashExplodesEndsTheGameAndOpensTheCollectWindowASecondLater()
    {
        Play.Level(2);
        // Without another tap, the helicopter falls and crashes within 1.9 s, which ends the game
        // and logs a flight.
        string output = Play.Do("tap TapArea", "wait 1.9");
        Assert.True(GameArrangement.gameOver);
        Assert.Contains("FB.LogAppEvent: Flights value=1 levelNumber=0, baseName=EnemyBase1", output);
        Assert.True(PlayerPrefs.GetInt("Flights") >= 1);
        Assert.NotNull(Play.Find("Explosion(Clone)"));
        Assert.Null(Play.Find("CollectWindow"));
        // The collect window opens a second after the crash.
        Play.Do("wait 1");
        Assert.NotNull(Play.Find("CollectWindow"));
        Assert.Null(Play.Find("Helicopter"));
    }

    [Fact]
    public void FogTakesControlAwayAndStopsTheBombs()
    {
        Play.Level(2);
        // Three taps 0.5 s apart carry the helicopter into fog. Control is lost and taps no longer
        // use bombs, but the game goes on.
        Play.Do("tap TapArea", "wait 0.5", "tap TapArea", "wait 0.5", "tap TapArea", "wait 0.4");
        Assert.True(Helicopter.lostControl);
        Assert.Contains("Text LostControl: Lost control!", Play.Do("show"));
        int bombs = Bombs();
        Play.Do("tap TapArea");
        Assert.Equal(bombs, Bombs());
        Assert.False(GameArrangement.gameOver);
    }

    [Fact]
    public void HelicopterBombAndEnemiesIgnoreTheirListedTags()
    {
        Play.Level(2);
        Play.Do("tap TapArea", "wait 0.1", "tap TapArea");
        GameObject heli = Play.Find("Helicopter"), bomb = Play.Find("Bomb(Clone)"), tank = Named("Tank").First();
        // The helicopter and the bomb are hit by each tag they ignore, and the tank is hit by
        // fellow enemies and a base. None of these may explode, end the game or damage the tank.
        foreach (string tag in new[] { "Bomb", "Destroyer", "Explosion", "EnemySpawner", "Fog", "Land" }) Probe.Hit(heli, tag);
        foreach (string tag in new[] { "Helicopter", "Bomb", "Explosion", "EnemySpawner", "Land" }) Probe.Hit(bomb, tag);
        Probe.Hit(tank, "Enemy");
        Probe.Hit(tank, "EnemyBase");
        Assert.False(GameArrangement.gameOver);
        Assert.Null(Play.Find("Explosion(Clone)"));
        Assert.Null(Play.Find("TankHPBar"));
        // Then a bomb meeting an enemy explodes, and a missile reaching the helicopter ends the
        // game.
        Probe.Hit(bomb, "Enemy");
        Assert.NotNull(Play.Find("Explosion(Clone)"));
        Probe.Hit(heli, "Missile");
        Assert.True(GameArrangement.gameOver);
    }

    [Fact]
    public void CollectShowsCashAndBonusAndGetAddsThemAndReloads()
    {
        Play.Level(2);
        PlayerPrefs.SetInt("BoomRewards_Level", 1);
        Play.Do("tap TapArea", "wait 0.1");
        GameObject tank = Named("Tank").First();
        // Two size-1 bombs kill the tank, and the 3 s wait covers the crash and the collect
        // window.
        Probe.Hit(tank, "Bomb");
        Probe.Hit(tank, "Bomb");
        string screen = Play.Do("wait 3", "show");
        Assert.Contains("Text Rewards: $10", screen);
        Assert.Contains("Text Bonus: +$2", screen);
        string output = Play.Do("click GetButton", "wait 0.1");
        // Start money 350 + $10 reward + $2 bonus = 362.
        Assert.Equal(362, PlayerPrefs.GetInt("Money"));
        // Get reloads through scene 1, which unloads again and leaves the level scene active.
        Assert.Contains("Scene Unloaded 1", output);
        Assert.Equal(2, UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Play.Find("Helicopter"));
        Assert.False(GameArrangement.clicked);
    }

    /// <summary>
    /// Parses the whole metres from the show dump and fails the test when the meter is absent.
    /// </summary>
    static int Meters(string screen) { return int.Parse(Regex.Match(screen, "BaseDistance: (\\d+)m").Groups[1].Value); }
}
