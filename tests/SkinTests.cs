/*
 * Covers the screens outside flight: the skins window with its draggable, snapping strip, the
 * new-skin award after a base falls, level unlocking and the map, and the cubes shop example. Each
 * test sets PlayerPrefs right after Play.Start and before its first wait, then drives windows with
 * click, drag and tap commands and reads the show dump.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Skins window, new skin, levels and map, the cubes shop.</summary>
public class SkinTests
{
    /// <summary>
    /// The panel's local x follows the strip. CurrentSkin 2 opens at -600 and picking at -300 gives
    /// skin 1, so each slot is 300 wide.
    /// </summary>
    static float Panel() { return Play.Find("SkinsPanel").transform.localPosition.x; }

    static string Sprite(string name) { return Play.Find(name).GetComponent<SpriteRenderer>().sprite.name; }

    /// <summary>Bombs a base down with hits of BombSize, crashes and opens the collect window.</summary>
    static string DestroyBaseAndCrash(string enemyBase)
    {
        string output = Play.Do("tap TapArea");
        // A full base has 4 HP, so four size-1 bombs bring it down. An enemy touch then crashes
        // the helicopter, and the collect window is open 1.1 s later.
        for (int i = 0; i < 4; i++) output += Probe.Hit(Play.Find(enemyBase), "Bomb");
        return output + Probe.Hit(Play.Find("Helicopter"), "Enemy") + Play.Do("wait 1.1");
    }

    [Fact]
    public void SkinsWindowOpensOnTheSavedSkinDragsSnapsAndPicks()
    {
        Play.Start();
        PlayerPrefs.SetInt("TutorialSteps", 2);
        PlayerPrefs.SetInt("CurrentSkin", 2);
        PlayerPrefs.SetInt("BasesDestroyed", 2);
        Play.Do("wait 0.1", "click SkinsButton", "wait 0.02");
        Assert.Equal(-600f, Panel(), 1);
        Assert.Contains("Text CurrentSkinLabel: Current", Play.Do("show"));
        // Dragging -200 moves the panel straight from -600 to -800.
        Play.Do("drag SkinsStrip -200");
        Assert.Equal(-800f, Panel(), 1);
        // After a second the panel snaps to -900, skin 3, which is locked while only 2 bases are
        // destroyed.
        Assert.Contains("Text LockedSkinLabel: Destroy 2 more bases", Play.Do("wait 1", "show"));
        Assert.Equal(-900f, Panel(), 0);
        // Dragging 560 from -900 leaves -340, which snaps to -300, skin 1, which can be picked.
        Assert.Contains("Button PickButton", Play.Do("drag SkinsStrip 560", "wait 1", "show"));
        Assert.Equal(-300f, Panel(), 0);
        Assert.Contains("Text CurrentSkinLabel: Current", Play.Do("click PickButton", "wait 0.02", "show"));
        Assert.Equal("heli_red", Sprite("Helicopter"));
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentSkin"));
        // A long drag the other way reaches the VIP skin, whose button swaps the skins window for
        // the VIP window.
        Play.Do("drag SkinsStrip -900", "wait 1", "click VipSkinButton");
        Assert.NotNull(Play.Find("VipWindow"));
        Assert.Null(Play.Find("SkinsWindow"));
    }

    [Fact]
    public void DestroyingTheFirstBaseGivesTheNewSkinThatEquipWears()
    {
        Play.Level(2);
        DestroyBaseAndCrash("EnemyBase1");
        // Destroying the first base queues skin 1, and Get shows its image.
        Assert.Equal(1, PlayerPrefs.GetInt("SkinToGive"));
        Assert.Contains("Image NewSkinImage: heli_red", Play.Do("click GetButton", "wait 0.02", "show"));
        Play.Do("click EquipButton", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentSkin"));
        Assert.Equal("heli_red", Sprite("Helicopter"));
    }

    [Fact]
    public void UnlockingTheNextLevelOpensItsSceneAndTheMapMarksLevels()
    {
        Play.Start();
        PlayerPrefs.SetInt("TutorialSteps", 2);
        PlayerPrefs.SetInt("BasesDestroyed", 2);
        foreach (string name in new[] { "EnemyBase1", "EnemyBase2" })
        {
            PlayerPrefs.SetFloat("BaseHP_" + name, 0f);
            PlayerPrefs.SetInt("IsBaseDamaged_" + name, 1);
        }
        Play.Do("wait 0.1");
        // With bases 1 and 2 down, level 2 is still locked until base 3 falls.
        Assert.Contains("Button LockedLevel2", Play.Do("click MapButton", "wait 0.02", "show"));
        Assert.Contains("Text CompletePrevLabel(Clone): Complete the previous level", Play.Do("click LockedLevel2", "show"));
        Play.Do("click CloseMapButton", "wait 0.02");
        DestroyBaseAndCrash("EnemyBase3");
        Assert.Contains("Text NewLevelText: New level unlocked!", Play.Do("wait 0.02", "show"));
        Play.Do("click NextLevelButton", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetInt("Level"));
        // Level 1 opens scene 3, one scene past level 0's scene 2, and raises SkinsAvailable to 4.
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(4, PlayerPrefs.GetInt("SkinsAvailable"));
        string map = Play.Do("click MapButton", "wait 0.02", "show");
        Assert.Contains("Text CompletedLevel1: Completed", map);
        Assert.Contains("Button PlayLevel2", map);
        Assert.Contains("Button LockedLevel3", map);
        // The map shows level 1 done, level 2 playable and level 3 locked, while the skins button
        // is hidden.
        Assert.DoesNotContain("SkinsButton", map);
        Play.Do("click LockedLevel3");
        Text label = Play.Find("ComingSoonLabel(Clone)").GetComponent<Text>();
        float y = label.transform.position.y;
        Play.Do("wait 0.1");
        // The coming-soon label rises and fades, and it is destroyed within about a second.
        Assert.True(label.transform.position.y > y && label.color.a < 1f);
        Play.Do("wait 1");
        Assert.True(label == null);
        Assert.Contains("Button SkinsButton", Play.Do("click PlayLevel2", "show"));
    }

    [Fact]
    public void CubesShopDragsEaseBackAndThePickerShowsEachCube()
    {
        Play.Start(example: "shop");
        PlayerPrefs.SetInt("BasesDestroyed", 1);
        Assert.Contains("Button PickedCubeButton", Play.Do("wait 0.02", "show"));
        Play.Do("drag ShopArea -864");
        GameObject cubes = Play.Find("Cubes");
        // A -864 drag moves the cubes to x -8, and the cube now in focus is scaled to 2 while the
        // first drops to 1.5.
        Assert.Equal(-8f, cubes.transform.position.x, 1);
        Assert.Equal(2f, cubes.transform.position.y);
        Assert.Equal(2f, Play.Find("Cube1").transform.localScale.x);
        Assert.Equal(1.5f, Play.Find("Cube0").transform.localScale.x);
        Assert.Contains("Button PickCubeButton", Play.Do("show"));
        Assert.Contains("Button UnlockCubeButton", Play.Do("drag ShopArea -864", "show"));
        // A drag far past the start eases back to x 0 within a second.
        Play.Do("drag ShopArea 3000", "wait 1");
        Assert.Equal(0f, cubes.transform.position.x, 1);
        Play.Do("drag ShopStripArea 540");
        Transform strip = Play.Find("ShopStrip").transform;
        // Right after its drag the strip is already close to 0, and 0.1 s later it sits at 0.
        Assert.InRange(strip.localPosition.x, 1f, 5f);
        Play.Do("wait 0.1");
        Assert.Equal(0f, strip.localPosition.x, 1);
        Assert.Contains("(960.0, 140.0)", Play.Do("tap ShopEffect"));
    }
}
