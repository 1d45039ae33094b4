/*
 * Singleton component that initializes Unity Ads when it starts, then offers an instance version
 * of the ready check and of the show-with-callback helper, which turns the show result into a
 * finished flag.
 */
using System;
using UnityEngine;
using UnityEngine.Advertisements;

public class BFAdsManager : SingletonMono<BFAdsManager>
{
    [SerializeField]
    private bool testMode = false;
    [SerializeField]
    private string androidGameID = string.Empty;
    [SerializeField]
    private string iosGameID = string.Empty;

    // Use this for initialization
    void Start()
    {
        IntializeAds();
    }

    /// <summary>
    /// Initialization runs only where the platform supports ads and only if it has not run yet; the
    /// Android game ID field is passed on every platform, along with the serialized test-mode flag.
    /// </summary>
    void IntializeAds()
    {
        string gameId = null;
        gameId = androidGameID;
        if (Advertisement.isSupported && !Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameId, testMode);
        }
    }

    public bool IsAdvertisementReady()
    {
        return Advertisement.IsReady();
    }

    public void ShowUnityAds(Action<bool> callback)
    {
        var options = new ShowOptions();
        // Finished gives true; Skipped and Failed give false, and a null callback is skipped.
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
