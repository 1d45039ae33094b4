// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad is ready and Show reports Failed, unless a test
// sets Advertisement.TestAd to the result the next ads should report.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback { get; set; }
    }

    public static class Advertisement
    {
        public static ShowResult? TestAd;
        public static string gameId;

        public static bool isSupported { get { return true; } }
        public static bool isInitialized { get; private set; }

        public static void Initialize(string appId, bool test = false)
        {
            gameId = appId;
            isInitialized = true;
        }

        public static bool IsReady() { return isInitialized && TestAd != null; }

        public static void Show(ShowOptions options)
        {
            if (options != null && options.resultCallback != null) options.resultCallback(IsReady() ? TestAd.Value : ShowResult.Failed);
        }
    }
}
