/// <summary>
/// Two notification kinds; DailyGift is 0 and Fullheart is 1.
/// </summary>
public enum BFNotificationType
{
    DailyGift,
    Fullheart
}
