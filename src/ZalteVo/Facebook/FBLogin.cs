using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// Facebook sign-in: initialises the SDK when needed, then asks for the read permissions.
    /// </summary>
    public static class FBLogin
    {
        private static readonly List<string> ReadPermissions = new List<string> { "public_profile", "user_friends" };

        public static bool HavePublishActions
        {
            get
            {
                return FB.IsLoggedIn && AccessToken.CurrentAccessToken != null
                    && AccessToken.CurrentAccessToken.Permissions.Contains("publish_actions");
            }
        }

        /// <summary>
        /// The callback runs when the prompt ends, logged in or not (FB.IsLoggedIn tells which).
        /// </summary>
        public static void PromptForLogin(Action callback)
        {
            if (!FB.IsInitialized)
            {
                FB.Init(() => PromptForLogin(callback));
                return;
            }
            FB.LogInWithReadPermissions(ReadPermissions, result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    FBGraph.ReportError(result);
                }
                callback();
            });
        }

        public static void Logout()
        {
            if (FB.IsLoggedIn)
            {
                FB.LogOut();
            }
        }
    }
}
