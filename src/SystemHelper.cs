/*
 * Exposes Unity's device unique identifier through a static property.
 */
using UnityEngine;

public static class SystemHelper
{
    public static string deviceUniqueID
    {
        get { return SystemInfo.deviceUniqueIdentifier; }
    }
}
