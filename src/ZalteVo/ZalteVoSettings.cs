using System;
using UnityEngine;

namespace ZalteVo
{
    /// <summary>
    /// The game's settings, read from Resources/ZalteVoSettings. The host and tests may change the
    /// server addresses at run time.
    /// </summary>
    [Serializable]
    public class ZalteVoSettings
    {
        static ZalteVoSettings s_Instance;

        public static ZalteVoSettings instance
        {
            get { return s_Instance ?? (s_Instance = JsonUtility.FromJson<ZalteVoSettings>(Resources.Load<TextAsset>("ZalteVoSettings").text)); }
        }

        /// <summary>Root of the game's HTTP server; the version file and geo look-up are under it.</summary>
        public string serverURL;
        public string roomServerURL;
        public string assetBundleURL;
        public string gameIdentifier;
        public string gameVersion;

        /// <summary>The platform folder of the content packages and the name of their manifest.</summary>
        public static string GetPlatformName()
        {
            return "Android";
        }
    }
}
