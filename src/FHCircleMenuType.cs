/// <summary>
/// Circle menu kinds; None (0) is FHCircleMenu's starting type and GoldPacks is 1.
/// </summary>
public enum FHCircleMenuType
{
    None,
    GoldPacks
}
