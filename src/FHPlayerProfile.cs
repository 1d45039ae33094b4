using System;
using System.Collections.Generic;
using Facebook.Unity;
using UnityEngine;

/// <summary>
/// The signed-in player's account as the server last sent it, plus what the device keeps:
/// the session (memberID, sig) and the music and sound switches.
/// </summary>
public class FHPlayerProfile : SingletonMono<FHPlayerProfile>
{
    public enum AvatarType
    {
        Local = 0,
        Facebook = 1
    }

    public string memberID = "";
    public string sig = "";
    public string user_name = "";
    public int user_name_changed;
    public string user_facebookID = "";
    public Texture user_avatar;
    public string avatar = "";
    public AvatarType avatarType;
    public string countryCode = "";
    public string LoginCountry = "";
    public string AreaCode = "";
    public string notificationToken = "";

    public int level = 1;
    public long xp;
    public long gold;
    public long ruby;
    public int heart;
    public int trophy;
    public int ranking;
    public int global_ranking;

    public int stageLevel = 1;
    public int playStage;
    public bool tutorialGun;
    public bool finishTutorialGun;

    public int currentGunID;
    public Dictionary<int, GunData> gunDicts = new Dictionary<int, GunData>();

    public bool isPurchased;
    /// <summary>Seconds until the free gem, as of FHSystem.tempOffsetTime.</summary>
    public double freeBonusTime;
    /// <summary>Today's day in the run of daily logins (1-7) and the gold of each day.</summary>
    public int dailyBonusDay;
    public List<long> dailyBonusGolds = new List<long>();
    /// <summary>True while a login is under way.</summary>
    public bool isRefreshing;

    public bool music
    {
        get { return PlayerPrefs.GetString("music", "1") == "1"; }
        set { PlayerPrefs.SetString("music", value ? "1" : "0"); PlayerPrefs.Save(); }
    }

    public bool sound
    {
        get { return PlayerPrefs.GetString("sound", "1") == "1"; }
        set { PlayerPrefs.SetString("sound", value ? "1" : "0"); PlayerPrefs.Save(); }
    }

    protected override void Awake()
    {
        base.Awake();
        memberID = PlayerPrefs.GetString("memberID", "");
        sig = PlayerPrefs.GetString("sig", "");
    }

    /// <summary>Keeps the session on the device, so a restart signs in to the same account.</summary>
    public void ForceSave()
    {
        PlayerPrefs.SetString("memberID", memberID);
        PlayerPrefs.SetString("sig", sig);
        PlayerPrefs.Save();
    }

    public bool IsLoggedByFB()
    {
        return SavedSettings.instance.loginType == LoginType.Facebook && FB.IsLoggedIn;
    }

    /// <summary>Game avatar sprite: one picture per 10 levels, up to 10.</summary>
    public static string GetAvatarName(int level)
    {
        return "FB_ui_avatar_" + Math.Min(Math.Max(level - 1, 0) / 10 + 1, 10).ToString("00");
    }

    public float GetRemainHeartTime()
    {
        return BFUITime.Instance == null ? 0f : (float)BFUITime.Instance.GetRemainHeartTime();
    }

    public GunData GetGunByID(int id)
    {
        GunData gun;
        gunDicts.TryGetValue(id, out gun);
        return gun;
    }

    /// <summary>Puts the upgraded gun in place of the same gun's old level, and keeps it current if it was.</summary>
    public void UpgradeGun(GunData gun)
    {
        foreach (GunData old in new List<GunData>(gunDicts.Values))
        {
            if (old.Gunproperties.guninfoid == gun.Gunproperties.guninfoid)
            {
                gunDicts.Remove(old.gunid);
                if (currentGunID == old.gunid) currentGunID = gun.gunid;
            }
        }
        gunDicts[gun.gunid] = gun;
    }

    /// <summary>Owned guns from the server; expiry turns from Unix time into seconds after login.</summary>
    public void SetGuns(GetGunsResponse response)
    {
        double now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        gunDicts = new Dictionary<int, GunData>();
        foreach (OwnedGun owned in response.guns ?? new List<OwnedGun>())
        {
            GunData gun = new GunData(owned.id, owned.count);
            if (owned.expireTime > 0) gun.expireTime = owned.expireTime - now + Singleton<TimeManager>.instance.TimeFromLogin;
            gunDicts[owned.id] = gun;
        }
        currentGunID = response.currentGunID;
    }

    public void SetLoginData(LoginResponse data)
    {
        memberID = data.memberID;
        sig = data.sig;
        user_name = data.user_name;
        user_name_changed = data.user_name_changed;
        user_facebookID = data.user_facebookID;
        avatar = data.avatar;
        avatarType = data.avatarType;
        countryCode = data.countryCode;
        LoginCountry = string.IsNullOrEmpty(data.loginCountry) ? data.countryCode : data.loginCountry;
        level = data.level;
        xp = data.xp;
        gold = data.gold;
        ruby = data.ruby;
        heart = data.heart;
        trophy = data.trophy;
        ranking = data.ranking;
        global_ranking = data.global_ranking;
        stageLevel = data.stageLevel;
        playStage = data.playStage;
        finishTutorialGun = data.finishTutorialGun;
        isPurchased = data.isPurchased;
        freeBonusTime = data.freeBonusTime;
        dailyBonusDay = data.dailyBonusDay;
        dailyBonusGolds = data.dailyBonusGolds ?? new List<long>();
        SingletonMono<FHSystem>.instance.tempOffsetTime = Singleton<TimeManager>.instance.TimeFromLogin;
        SetGuns(data);
        ForceSave();
    }
}
