/*
 * Menu screen whose button logs a fixed achievement-unlocked app event through the Facebook SDK.
 * It also updates the status line and writes a log hint built from the app id.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;
    using System.Collections.Generic;

    class AppEvents : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Log FB App Event"))
            {
                this.Status = "Logged FB.AppEvent";

                // No value to sum is sent, only the description parameter.
                FB.LogAppEvent(
                    "fb_mobile_achievement_unlocked", 
                    null,
                    new Dictionary<string, object>()
                    {
                        { "fb_description", "Clicked 'Log AppEvent' button" }
                    });

                LogView.AddLog("You may see results showing up at https://www.facebook.com/analytics/" + FB.AppId);
            }
        }
    }
}
