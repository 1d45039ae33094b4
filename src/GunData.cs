/// <summary>
/// An owned gun: properties and info records from the config tables, the card count, and
/// expireTime (seconds after login; 0 means permanent).
/// </summary>
public class GunData
{
    public int gunid;
    public int count;
    public double expireTime;
    public ConfigGunPropertiesRecord Gunproperties;
    public ConfigGunInfoRecord guninfo;

    public GunData(int gunid, int count)
    {
        this.gunid = gunid;
        this.count = count;
        expireTime = 0;
        Gunproperties = ConfigManager.configGunProperties.GetGunPropertiesByGunID(gunid);
        guninfo = ConfigManager.configGunInfo.GetGunInfoByID(Gunproperties.guninfoid);
    }
}
