using System;
using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game through the host, as a player would, and runs host commands.</summary>
static class Play
{
    /// <summary>A new start from empty prefs (or the file given), with Random seeded.</summary>
    public static void Start(int seed = 1, string example = null, string prefsFile = null)
    {
        Host.Start(example, prefsFile);
        UnityEngine.Random.InitState(seed);
    }

    /// <summary>Runs the commands and returns what the game wrote meanwhile.</summary>
    public static string Do(params string[] commands)
    {
        TextWriter console = Console.Out;
        var output = new StringWriter();
        Console.SetOut(output);
        try
        {
            foreach (string command in commands) Host.Execute(command);
        }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>Starts with the given tutorial step and money, and waits for the level.</summary>
    public static string Level(int tutorialSteps, int money = 350, int seed = 1)
    {
        Start(seed);
        PlayerPrefs.SetInt("TutorialSteps", tutorialSteps);
        PlayerPrefs.SetInt("Money", money);
        return Do("wait 0.1");
    }

    public static GameObject Find(string name) { return Engine.FindActive(name); }
}

static class Probe
{
    /// <summary>A collider of each given tag enters the target's, all in the next frame's physics step.</summary>
    public static string Hit(GameObject target, params string[] tags)
    {
        foreach (string tag in tags)
        {
            GameObject probe = new GameObject("Probe" + tag);
            probe.transform.position = target.transform.position;
            probe.tag = tag;
            probe.AddComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
            UnityEngine.Object.Destroy(probe);
        }
        return Play.Do("wait 0.02");
    }
}
