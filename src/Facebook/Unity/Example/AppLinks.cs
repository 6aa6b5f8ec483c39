/*
 * Menu screen that requests the app link and, on mobile only, the deferred app link, passing each
 * result to HandleResult.
 */
namespace Facebook.Unity.Example
{
    using UnityEngine;

    class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (Button("Get App Link"))
            {
                FB.GetAppLink(this.HandleResult);
            }

            if (Constants.IsMobile && Button("Fetch Deferred App Link"))
            {
                FB.Mobile.FetchDeferredAppLinkData(this.HandleResult);
            }
        }
    }
}
