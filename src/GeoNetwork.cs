using System;
using UnityEngine;
using ZalteVo;
using ZalteVo.Loader;

[Serializable]
public class GeoData
{
    public string CountryCode = "US";
    public string ref_url = "";
}

/// <summary>
/// Asks {serverURL}/geo where the player is. On failure the default answer is given, so startup
/// goes on.
/// </summary>
public static class GeoNetwork
{
    public static void GetGeoData(Action<GeoData> callback)
    {
        new HTTPRequest(ZalteVoSettings.instance.serverURL + "/geo", delegate (string text)
        {
            callback(JsonUtility.FromJson<GeoData>(text));
        }) { onError = delegate { callback(new GeoData()); } }.Get();
    }
}
