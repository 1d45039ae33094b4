using System;
using UnityEngine;
using ZalteVo.Loader;

namespace ZalteVo
{
    /// <summary>
    /// The store version of the game, read from {serverURL}/version.json.
    /// </summary>
    [Serializable]
    public class VersionInfo
    {
        public string gameVersion;
        public string appStoreID;

        public static Action<string> onError;

        public static void GetVersionFromHost(Action<VersionInfo> callback)
        {
            new HTTPRequest(ZalteVoSettings.instance.serverURL + "/version.json", delegate (string text)
            {
                callback(JsonUtility.FromJson<VersionInfo>(text));
            }) { onError = onError }.Get();
        }

        /// <summary>The text file holding the content package version.</summary>
        public static string GetVersionHostUrl(string rootURL)
        {
            return rootURL + "/version.txt";
        }

        public static void OpenStore(string appStoreID)
        {
            Application.OpenURL("market://details?id=" + appStoreID);
        }
    }
}
