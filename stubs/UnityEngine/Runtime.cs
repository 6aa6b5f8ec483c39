// Stand-in for Unity's small runtime services: Time, Input, Cursor, Debug, Application, Resources,
// AsyncOperation and the IMGUI GUILayout.Button that the host's `gui LABEL` presses.
using System;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get { return Engine.frameCount * 0.02f; } }
    }

    public static class Input
    {
        /// <summary>Set by the host before it sends a pointer message.</summary>
        public static Vector3 mousePosition { get; set; }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    public static class Application
    {
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get { return true; } }
    }

    public static class Resources
    {
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public static class GUILayout
    {
        /// <summary>True once, on the draw after the host pressed the button with this label.</summary>
        public static bool Button(string text)
        {
            if (Engine.pressedGui != text) return false;
            Engine.pressedGui = null;
            return true;
        }
    }
}
