/// <summary>
/// Shop content choices; None is 0, and the six packs take 1 to 6.
/// </summary>
public enum BFShopContentType
{
    None = 0,
    SelectCoinPack,
    SelectHeartPack,
    SelectRubyPack,
    SelectChestPack,
    SelectPackagePack,
    SelectSpecialPack
}
