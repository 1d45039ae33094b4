/*
 * Sends the player's score to the Graph /me/scores path as a POST form, and tells the caller
 * through the callback whether the answer came back without an error.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;

namespace ZalteVo.Facebook
{
    /// <summary>
    /// Publishing to Facebook: the player's score.
    /// </summary>
    public static class FBShare
    {
        public static void PostScore(int score, Action<bool> callback)
        {
            Dictionary<string, string> form = new Dictionary<string, string> { { "score", score.ToString() } };
            FB.API("/me/scores", HttpMethod.POST, result =>
            {
                bool isOK = string.IsNullOrEmpty(result.Error);
                if (!isOK)
                {
                    FBGraph.ReportError(result);
                }
                // Runs on failure too, with false, after FBGraph.ReportError has had the result.
                callback(isOK);
            }, form);
        }
    }
}
