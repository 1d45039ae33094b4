/// <summary>
/// Three ranking scopes, valued 0 to 2 in declared order.
/// </summary>
public enum BFRankingType
{
    Friend,
    Local,
    Global
}
