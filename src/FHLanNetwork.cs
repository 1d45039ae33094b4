using UnityEngine;

public static class FHLanNetwork {
    /// <summary>
    /// Clock in seconds that shot and bounce timestamps are taken from.
    /// </summary>
    public static float GetNetworkTime() {
        return Time.realtimeSinceStartup;
    }
}
