using System;
using System.Collections.Generic;

/// <summary>One leaderboard row; strAvatar is a picture URL or "null", avatarType 1 uses it.</summary>
[Serializable]
public class RankingItem
{
    public string userName;
    public long gold;
    public int rank;
    public int userLevel;
    public int trophy;
    public int avatarType;
    public string strAvatar;
    public string countryFlag;
}

[Serializable]
public class RankingResponse : HttpResponse
{
    public List<RankingItem> rankings;
}
