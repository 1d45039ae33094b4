/*
 * Exposes static helpers over the Unity Ads API: one asks whether an ad is ready, the other shows
 * one and reports through a callback whether it played to the end.
 */
using System;
using UnityEngine.Advertisements;

public class BFAdsController: UIBaseDialogHandler
{
    public static bool IsAdvertisementReady()
    {
        return Advertisement.IsReady();
    }

    public static void ShowUnityAds(Action<bool> callback)
    {
        var options = new ShowOptions();
        // Only ShowResult.Finished maps to true; skipped and failed ads both report false, and a
        // null callback is tolerated.
        options.resultCallback = delegate(ShowResult result) {
            bool isFinished = false;
            switch (result)
            {
                case ShowResult.Finished:
                    isFinished = true;
                    break;
                case ShowResult.Skipped:
                    isFinished = false;
                    break;
                case ShowResult.Failed:
                    isFinished = false;
                    break;

            }

            if (callback != null)
            {
                callback(isFinished);
            }
        };

        Advertisement.Show(options);
    }
}
