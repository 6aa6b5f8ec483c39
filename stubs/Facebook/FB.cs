// Stand-in for the Facebook SDK: no Facebook server is reached. LogAppEvent writes the event, its
// value and parameters as one line; the calls with callbacks answer as an app that was opened
// without a link and has no signed-in user. Also the SDK example menus' MenuBase and LogView.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
    }

    public interface IAppLinkResult : IResult { string Url { get; } }
    public interface IAccessTokenRefreshResult : IResult { }

    class Result : IAppLinkResult, IAccessTokenRefreshResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public string Url { get; set; }
        public override string ToString() { return Error != null ? "Error: " + Error : "Result: " + RawResult; }
    }

    public static class Constants
    {
        public static bool IsMobile { get { return true; } }
    }

    public static class FB
    {
        static FB() { Engine.ResetHook += () => IsInitialized = false; }

        public static bool IsInitialized { get; private set; }
        /// <summary>
        /// AppId is a fixed value here, instead of the app id from the project's Facebook settings
        /// as in the SDK.
        /// </summary>
        public static string AppId { get { return "000000000000000"; } }

        /// <summary>
        /// Init here marks the SDK initialized and calls onInitComplete before it returns, and it
        /// ignores onHideUnity and authResponse; the SDK calls onHideUnity whenever Facebook's own
        /// UI hides or shows the game.
        /// </summary>
        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Console.WriteLine("FB.Init");
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() { Console.WriteLine("FB.ActivateApp"); }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            string value = valueToSum.HasValue ? valueToSum.Value.ToString(CultureInfo.InvariantCulture) : "none";
            string pars = parameters == null ? "" : " " + string.Join(", ", parameters.Select(p => p.Key + "=" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
            Console.WriteLine("FB.LogAppEvent: " + logEvent + " value=" + value + pars);
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback(new Result { Url = "", RawResult = "{\"url\":\"\"}" });
        }

        public static class Mobile
        {
            public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
            {
                callback?.Invoke(new Result { Error = "no signed-in user" });
            }

            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback = null)
            {
                callback?.Invoke(new Result { Url = "", RawResult = "{\"url\":\"\"}" });
            }
        }
    }
}

namespace Facebook.Unity.Example
{
    public static class LogView
    {
        public static void AddLog(string log) { Console.WriteLine("Log: " + log); }
    }

    /// <summary>An example menu: GetGui draws its buttons on each OnGUI.</summary>
    public abstract class MenuBase : MonoBehaviour
    {
        string status = "Ready";

        protected string Status
        {
            get { return status; }
            set { status = value; Console.WriteLine("Status: " + value); }
        }

        protected abstract void GetGui();

        protected bool Button(string label) { return GUILayout.Button(label); }

        protected void HandleResult(IResult result)
        {
            Status = result == null ? "Null Response" : result.ToString();
            LogView.AddLog(Status);
        }

        void OnGUI() { GetGui(); }
    }
}
