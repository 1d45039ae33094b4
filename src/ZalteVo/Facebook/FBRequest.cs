using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// Game requests (invites) to friends.
    /// </summary>
    public static class FBRequest
    {
        /// <summary>
        /// The callback gets the ids the request went to; it does not run on error or cancel.
        /// </summary>
        public static void AppRequest(string title, string message, List<string> to, Action<List<string>> callback)
        {
            FB.AppRequest(message, to, null, null, null, string.Empty, title, result =>
            {
                if (!string.IsNullOrEmpty(result.Error))
                {
                    FBGraph.ReportError(result);
                    return;
                }
                if (!result.Cancelled && callback != null)
                {
                    callback(result.To == null ? new List<string>() : new List<string>(result.To));
                }
            });
        }
    }
}
