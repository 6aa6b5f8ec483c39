/*
 * Drives the game from typed text. Start resets the engine and the game assembly's writable
 * statics, loads the prefs, registers the scenes and loads one. Execute then runs one line at a
 * time: it splits the line into a command word and the rest, passes them to Run, and reports any
 * exception without ending the session. Tap and drag go through Pointer, which finds the object
 * with Target and replays mouse messages and EventSystems handlers on it, running frames between
 * drag steps.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does what Unity does for a player: registers the scenes, loads the first one and turns typed
/// commands into frames, taps, clicks and drags.
/// </summary>
public static class Host
{
    /// <summary>The example scenes that a start argument opens, by name.</summary>
    public static readonly Dictionary<string, int> ExampleScenes = new Dictionary<string, int>
    {
        { "facebook", Scenes.Facebook }, { "scroll1", Scenes.Scroll1 }, { "scroll2", Scenes.Scroll2 },
        { "scroll3", Scenes.Scroll3 }, { "shop", Scenes.Shop },
    };

    /// <summary>
    /// Starts the game as a new process would: an empty world, the game's statics at their
    /// defaults, the prefs read from prefsFile (none when null), then build index 0 or the
    /// example scene named.
    /// </summary>
    public static void Start(string example = null, string prefsFile = null)
    {
        Engine.Reset();
        // Every static field of every type in the game's assembly is set to its type's default:
        // zero for value types, null otherwise. Const and readonly fields are skipped and keep
        // their values.
        foreach (Type t in typeof(GameLoader).Assembly.GetTypes())
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        PlayerPrefs.Load(prefsFile);
        Scenes.Register();
        // With no example, build index 0 loads. An unknown example name throws
        // KeyNotFoundException from the dictionary lookup.
        Engine.LoadNow(example == null ? 0 : ExampleScenes[example]);
    }

    /// <summary>Runs one command line; false once the game has quit.</summary>
    public static bool Execute(string line)
    {
        // Only the first word is split off: "drag Skin 0 -300" gives the command "drag" and the
        // arg "Skin 0 -300". A blank line does nothing and keeps the session going.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        string arg = words.Length > 1 ? words[1].Trim() : "";
        try
        {
            return Run(words[0], arg);
        }
        catch (Exception e)
        {
            // A failing command, such as one with a bad number, is reported and the session
            // continues; only quit returns false.
            Engine.Report(e);
            return true;
        }
    }

    static bool Run(string command, string arg)
    {
        switch (command)
        {
            // Invariant culture, so "0.5" parses the same whatever the machine's locale.
            case "wait": Engine.RunFrames(float.Parse(arg, CultureInfo.InvariantCulture)); break;
            case "tap": Pointer(arg, 0f); break;
            case "drag":
                // The last space separates the distance, so object names may contain spaces: "Main
                // Camera -50" gives the name "Main Camera" and dx -50. With no space, split is -1
                // and Substring throws, which Execute reports.
                int split = arg.LastIndexOf(' ');
                Pointer(arg.Substring(0, split), float.Parse(arg.Substring(split + 1), CultureInfo.InvariantCulture));
                break;
            case "click":
                GameObject clicked = Target(arg);
                if (clicked == null) break;
                // Invokes the button's listeners directly, with no pointer events and no frame.
                if (clicked.GetComponent<Button>() != null) clicked.GetComponent<Button>().onClick.Invoke();
                else Console.WriteLine(arg + " is not a button");
                break;
            case "gui":
                // pressedGui is set for exactly one frame. The warning prints only if it is still
                // set after that frame, so it shows when nothing cleared it during the frame.
                Engine.pressedGui = arg;
                Engine.Frame();
                if (Engine.pressedGui != null) Console.WriteLine("No GUI button " + arg);
                Engine.pressedGui = null;
                break;
            case "pause": Engine.Broadcast("OnApplicationPause", true); break;
            case "resume": Engine.Broadcast("OnApplicationPause", false); break;
            case "show": Show(); break;
            case "quit":
                // Quit handlers run before the prefs are saved, so values they write are kept.
                // Returning false ends Program's read loop.
                Engine.Broadcast("OnApplicationQuit");
                PlayerPrefs.Save();
                return false;
            default: Console.WriteLine("Unknown command: " + command); break;
        }
        return true;
    }

    static GameObject Target(string name)
    {
        GameObject g = Engine.FindActive(name);
        if (g == null) Console.WriteLine("No active object " + name);
        return g;
    }

    /// <summary>Presses on the object, drags it by dx pixels in ten steps a frame apart, and releases.</summary>
    static void Pointer(string name, float dx)
    {
        GameObject g = Target(name);
        if (g == null) return;
        // UI objects carry screen positions directly; other objects are projected from world space
        // through the main camera.
        Vector3 at = g.transform is RectTransform ? g.transform.position : Camera.main.WorldToScreenPoint(g.transform.position);
        Input.mousePosition = at;
        var data = new PointerEventData { position = at };
        Engine.SendToObject(g, "OnMouseDown");
        foreach (IPointerDownHandler h in g.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
        if (dx != 0f)
        {
            foreach (IBeginDragHandler h in g.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(data);
            for (int i = 0; i < 10; i++)
            {
                // Each of the ten steps moves dx/10: dx -300 moves the pointer -30 per frame and
                // ends 300 pixels left of the start.
                Input.mousePosition = Input.mousePosition + new Vector3(dx / 10f, 0f, 0f);
                data = new PointerEventData { position = Input.mousePosition, delta = new Vector2(dx / 10f, 0f) };
                Engine.SendToObject(g, "OnMouseDrag");
                foreach (IDragHandler h in g.GetComponents<IDragHandler>()) h.OnDrag(data);
                Engine.Frame();
            }
            // End-drag and pointer-up receive the last step's data, or the press data when dx is
            // 0.
            foreach (IEndDragHandler h in g.GetComponents<IEndDragHandler>()) h.OnEndDrag(data);
        }
        Engine.SendToObject(g, "OnMouseUp");
        foreach (IPointerUpHandler h in g.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
    }

    static void Show()
    {
        // Lists active objects only, in hierarchy order. An object with several matching
        // components prints one line for each, so an object made by Btn prints both a Button line
        // and an Image line.
        foreach (GameObject g in Engine.Hierarchy().Where(o => o.activeInHierarchy))
        {
            if (g.GetComponent<Text>() is Text text) Console.WriteLine("Text " + g.name + ": " + text.text);
            if (g.GetComponent<TextMesh>() is TextMesh mesh) Console.WriteLine("TextMesh " + g.name + ": " + mesh.text);
            if (g.GetComponent<Button>() != null) Console.WriteLine("Button " + g.name);
            if (g.GetComponent<Image>() is Image image) Console.WriteLine("Image " + g.name + ": " + (image.sprite != null ? image.sprite.name : "none"));
        }
    }
}
