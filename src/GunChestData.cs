/*
 * Serializable record of one gun offered in a chest: ids, prefab, level and card counts.
 */
using System;

[Serializable]
public class GunChestData
{
    public int gunID;
    public string gunPrefab;
    public int gunNameID;
    public int gunlevel;
    public int gunInvenCount;
    public int gunCount;
    public int gunRequire;
    public GunTypeEvent gunTypeEvent;
}
