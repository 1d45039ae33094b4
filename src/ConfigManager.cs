/*
 * Loads game data tables from JSON text assets on first use and caches each one in a static field,
 * so every later access returns the same object. Each table is a list of rows that JsonUtility
 * parses. The table classes add lookups that scan the rows with List.Find. The properties and the
 * two Load methods fill the same static fields, so whichever runs first does the parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game data tables, each read from Resources/Config/&lt;name&gt; on first use.
/// </summary>
public class ConfigManager
{
    /// <summary>
    /// These fields stay null until the first read. The properties and LoadTips/LoadCountry share
    /// them, so each table is parsed only once.
    /// </summary>
    static ConfigTips s_Tips;
    static ConfigCountry s_Country;
    static ConfigChestShop s_ChestShop;
    static ConfigPackage s_Package;
    static ConfigGunInfo s_GunInfo;
    static ConfigGunProperties s_GunProperties;
    static ConfigGunUpgrade s_GunUpgrade;
    static ConfigMission s_Mission;
    static ConfigLevel s_Level;
    static ConfigFish s_Fish;

    /// <summary>
    /// configPackage reads the PackageShop asset, not one named Package.
    /// </summary>
    public static ConfigTips configTips { get { return Load(ref s_Tips, "Tips"); } }
    public static ConfigCountry configCountry { get { return Load(ref s_Country, "Country"); } }
    public static ConfigChestShop configChestShop { get { return Load(ref s_ChestShop, "ChestShop"); } }
    public static ConfigPackage configPackage { get { return Load(ref s_Package, "PackageShop"); } }
    public static ConfigGunInfo configGunInfo { get { return Load(ref s_GunInfo, "GunInfo"); } }
    public static ConfigGunProperties configGunProperties { get { return Load(ref s_GunProperties, "GunProperties"); } }
    public static ConfigGunUpgrade configGunUpgrade { get { return Load(ref s_GunUpgrade, "GunUpgrade"); } }
    public static ConfigMission configMission { get { return Load(ref s_Mission, "Mission"); } }
    public static ConfigLevel configLevel { get { return Load(ref s_Level, "Level"); } }
    public static ConfigFish configFish { get { return Load(ref s_Fish, "Fish"); } }

    static T Load<T>(ref T table, string name) where T : class
    {
        // The ?? returns the cached table, so parsing happens only while the field is null. If the
        // asset is missing or parsing throws, the field stays null and the next read tries again.
        // JsonUtility matches JSON keys to field names, so the asset must hold a rows array.
        return table ?? (table = JsonUtility.FromJson<T>(Resources.Load<TextAsset>("Config/" + name).text));
    }

    /// <summary>
    /// Calling this before first use moves the asset read here. The return value is dropped because
    /// the field now holds the table.
    /// </summary>
    public void LoadTips()
    {
        Load(ref s_Tips, "Tips");
    }

    public void LoadCountry()
    {
        Load(ref s_Country, "Country");
    }
}

/// <summary>
/// The lookups below use List.Find, which returns the first match or null. If two rows share a key,
/// the earliest row wins.
/// </summary>
[Serializable]
public class ConfigTable<T>
{
    public List<T> rows;
}

[Serializable]
public class ConfigTipRecord
{
    public int id;
}

[Serializable]
public class ConfigTips : ConfigTable<ConfigTipRecord>
{
}

[Serializable]
public class ConfigCountryRecord
{
    public string code;
    public string area;
}

[Serializable]
public class ConfigCountry : ConfigTable<ConfigCountryRecord>
{
    /// <summary>A country not in the table gets the area of the first row.</summary>
    public string GetAreaByCountry(string countryCode)
    {
        // With no match, Find yields null and rows[0] is used in its place, so the table needs at
        // least one row or this line throws.
        ConfigCountryRecord record = rows.Find(r => r.code == countryCode);
        return (record ?? rows[0]).area;
    }
}

[Serializable]
public class ConfigChestShopRecord
{
    public int id;
    public int nameid;
    public string imagename;
    public int specialid;
    public int timelimit;
}

[Serializable]
public class ConfigChestShop : ConfigTable<ConfigChestShopRecord>
{
    public ConfigChestShopRecord GetChestShopItemByID(int id)
    {
        return rows.Find(r => r.id == id);
    }
}

[Serializable]
public class ConfigPackageShopRecord
{
    public int id;
    public int nameid;
    public int descriptionid;
    public int ruby;
    public int chest;
    public string bgimage;
    public string chestimage;
    public string iap;
}

[Serializable]
public class ConfigPackage : ConfigTable<ConfigPackageShopRecord>
{
    public ConfigPackageShopRecord GetPackageShopByID(int id)
    {
        return rows.Find(r => r.id == id);
    }
}

[Serializable]
public class ConfigGunInfoRecord
{
    public int guninfoid;
    public string gunprefabname;
    public int gunrarityid;
    public int nameid;
    public int typeDescript;
    public GunType guntype;
}

[Serializable]
public class ConfigGunInfo : ConfigTable<ConfigGunInfoRecord>
{
    public ConfigGunInfoRecord GetGunInfoByID(int id)
    {
        return rows.Find(r => r.guninfoid == id);
    }
}

[Serializable]
public class ConfigGunPropertiesRecord
{
    public int id;
    public int guninfoid;
    public int level;
    public int gunrate;
    public int powerrate;
    public int maxhits;
    public float gunspeed;
    public float bulletspeed;
    public float radius;

    public int GetPowerRate()
    {
        return powerrate;
    }
}

[Serializable]
public class ConfigGunProperties : ConfigTable<ConfigGunPropertiesRecord>
{
    public ConfigGunPropertiesRecord GetGunPropertiesByGunID(int id)
    {
        // This matches the row's own id, not guninfoid. BFUIBoxItemController passes card ids
        // above 10000 here.
        return rows.Find(r => r.id == id);
    }

    /// <summary>The row of a gun kind (gun info id) at a level; null when there is none.</summary>
    public ConfigGunPropertiesRecord GetGunPropertiesByLevel(int guninfoid, int level)
    {
        // Example: guninfoid 3 at level 2 needs a row holding both values, so each level of a gun
        // kind is its own row.
        return rows.Find(r => r.guninfoid == guninfoid && r.level == level);
    }
}

[Serializable]
public class ConfigGunUpgradeRecord
{
    public int rarity;
    public int level;
    public int upgraderequire;
}

[Serializable]
public class ConfigGunUpgrade : ConfigTable<ConfigGunUpgradeRecord>
{
    /// <summary>Null when the rarity has no such level.</summary>
    public ConfigGunUpgradeRecord GetGunUpgradeByRarity(int rarity, int level)
    {
        return rows.Find(r => r.rarity == rarity && r.level == level);
    }
}

[Serializable]
public class ConfigMissionRecord
{
    public int level;
    public int ticketprice;
}

[Serializable]
public class ConfigMission : ConfigTable<ConfigMissionRecord>
{
    public int GetTicketPrice(int level)
    {
        // The level must have a row, because the result of Find is dereferenced directly.
        return rows.Find(r => r.level == level).ticketprice;
    }
}

[Serializable]
public class ConfigLevelRecord
{
    public int level;
    public long accountXP;
    public long xpPerLevel;
}

[Serializable]
public class ConfigLevel : ConfigTable<ConfigLevelRecord>
{
    public ConfigLevelRecord GetLevel(int level)
    {
        // Returns null when the level has no row, unlike GetTicketPrice.
        return rows.Find(r => r.level == level);
    }
}

[Serializable]
public class ConfigFishRecord
{
    public int id;
    public string name;
}

[Serializable]
public class ConfigFish : ConfigTable<ConfigFishRecord>
{
    public ConfigFishRecord GetFishByID(int id)
    {
        return rows.Find(r => r.id == id);
    }
}

[Serializable]
public class ConfigPayPortRecord
{
}
