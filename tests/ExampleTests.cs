/*
 * Checks, through the host's text commands, that Facebook is initialised only on the first resume
 * and activation is logged on each one, that the Facebook example's GUI buttons log their events
 * and results, and that each scroll example shows twenty cells.
 */
using System.Linq;
using Xunit;

/// <summary>Activation on resume, the Facebook example menus, the scroll views.</summary>
public class ExampleTests
{
    [Fact]
    public void ResumeInitialisesFacebookOnceThenLogsTheActivation()
    {
        Play.Level(2);
        string first = Play.Do("pause", "resume");
        Assert.True(first.IndexOf("FB.Init") < first.IndexOf("FB.ActivateApp"));
        string second = Play.Do("pause", "resume");
        Assert.DoesNotContain("FB.Init", second);
        Assert.Contains("FB.ActivateApp", second);
        // Pausing by itself logs no activation.
        Assert.DoesNotContain("FB.ActivateApp", Play.Do("pause"));
    }

    [Fact]
    public void FacebookMenusLogTheEventAndWriteEachResult()
    {
        Play.Start(example: "facebook");
        string output = Play.Do("gui Log FB App Event");
        Assert.Contains("Status: Logged FB.AppEvent", output);
        Assert.Contains("FB.LogAppEvent: fb_mobile_achievement_unlocked value=none fb_description=Clicked 'Log AppEvent' button", output);
        Assert.Contains("Log: Error: no signed-in user", Play.Do("gui Refresh Access Token"));
        Assert.Contains("Log: Result: {\"url\":\"\"}", Play.Do("gui Get App Link"));
        Assert.Contains("Log: Result: {\"url\":\"\"}", Play.Do("gui Fetch Deferred App Link"));
    }

    [Theory]
    [InlineData("scroll1")]
    [InlineData("scroll2")]
    [InlineData("scroll3")]
    public void ScrollViewShowsTwentyCells(string scene)
    {
        Play.Start(example: scene);
        // Keeps only the lines that begin with "Text Cell: ", trimmed, so the next check expects
        // exactly Cell 0 through Cell 19 in order.
        string[] cells = Play.Do("wait 0.02", "show").Split('\n').Where(l => l.StartsWith("Text Cell: ")).Select(l => l.Trim()).ToArray();
        Assert.Equal(Enumerable.Range(0, 20).Select(i => "Text Cell: Cell " + i), cells);
    }
}
