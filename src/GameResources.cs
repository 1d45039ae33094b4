using UnityEngine;

/// <summary>
/// Assets of the downloaded "gameresources" package; before it is loaded, the built-in resources.
/// </summary>
public static class GameResources
{
    public static AssetBundle assetBundle;

    public static T Load<T>(string path) where T : Object
    {
        return assetBundle != null ? assetBundle.LoadAsset<T>(path) : Resources.Load<T>(path);
    }
}
