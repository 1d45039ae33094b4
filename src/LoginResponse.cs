/*
 * Server replies carrying the player's guns and account. LoginResponse extends GetGunsResponse, so
 * every login reply also delivers the owned guns and the current gun id. The three login reply
 * types add no fields of their own and differ only by type.
 */
using System;
using System.Collections.Generic;

/// <summary>A gun the account owns; expireTime is in Unix seconds, 0 for a permanent gun.</summary>
[Serializable]
public class OwnedGun
{
    public int id;
    public int count;
    public long expireTime;
}

[Serializable]
public class GetGunsResponse : HttpResponse
{
    /// <summary>
    /// Gun id of the selected gun, which may be compared against the ids in guns.
    /// </summary>
    public int currentGunID;
    public List<OwnedGun> guns;
}

/// <summary>The account as the server sends it after a login.</summary>
[Serializable]
public class LoginResponse : GetGunsResponse
{
    public string memberID;
    public string sig;
    public string user_name;
    public int user_name_changed;
    public string user_facebookID;
    public string avatar;
    public FHPlayerProfile.AvatarType avatarType;
    public string countryCode;
    public string loginCountry;
    public int level;
    public long xp;
    public long gold;
    public long ruby;
    public int heart;
    public int trophy;
    public int ranking;
    public int global_ranking;
    public int stageLevel;
    public int playStage;
    public bool finishTutorialGun;
    public bool isPurchased;
    public double freeBonusTime;
    public bool IsDailyBonus;
    public int dailyBonusDay;
    /// <summary>
    /// The daily bonus gold amounts, one entry per day in the server's order.
    /// </summary>
    public List<long> dailyBonusGolds;
}

[Serializable]
public class LoginByUsernameResponse : LoginResponse
{
}

[Serializable]
public class LoginByFacebookResponse : LoginResponse
{
}

[Serializable]
public class LoginByKJClubResponse : LoginResponse
{
}
