/// <summary>
/// Gift-box item kinds. Chests take 11 to 24, the ShopChestType values; other gifts stay outside 11-99.
/// </summary>
public enum BoxType
{
    None = 0,
    Gold = 1,
    Ruby = 2,
    Heart = 3,
    NormalChest = 11,
    GoodChest = 12,
    RareChest = 13,
    SpecialChest = 14,
    BlueChest = 15,
    RedChest = 16,
    GreenChest = 17,
    BlackChest = 18,
    WhiteChest = 19,
    BlueChestSP = 20,
    RedChestSP = 21,
    GreenChestSP = 22,
    BlackChestSP = 23,
    WhiteChestSP = 24
}
