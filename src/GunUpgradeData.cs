/// <summary>
/// Pairs an owned gun with its upgrade config record.
/// </summary>
public class GunUpgradeData
{
    public GunData data;
    public ConfigGunUpgradeRecord upgradeData;
}
