using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using PeldaRio.DataModel;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using ZalteVo;
using ZalteVo.Facebook;

/// <summary>
/// Client of the game's HTTP server. Every request is a form POST to {serverURL}/api/{route} of
/// the request's fields (non-strings as JSON) plus the session (memberID, sig); the reply is JSON
/// with resultCode, 200 meaning success. A failed request reaches the callback with NETWORK_ERROR.
/// </summary>
public class FHHttpClient
{
    public const int OK = 200;
    public const int NETWORK_ERROR = 500;

    public static readonly FHHttpClient instance = new FHHttpClient();

    public string GetAssetBundleURL()
    {
        return ZalteVoSettings.instance.serverURL + "/bundles";
    }

    /// <summary>
    /// The one place that sends requests. fields are name/value pairs; done gets the reply text,
    /// or null when the request failed.
    /// </summary>
    static void Send(string route, Action<string> done, params object[] fields)
    {
        FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
        Dictionary<string, string> body = new Dictionary<string, string>();
        body["memberID"] = profile.memberID;
        body["sig"] = profile.sig;
        for (int i = 0; i < fields.Length; i += 2)
        {
            List<string> ids = fields[i + 1] as List<string>;
            body[(string)fields[i]] = ids != null ? "[" + string.Join(",", ids.ConvertAll(id => "\"" + id + "\"")) + "]" : Convert.ToString(fields[i + 1], CultureInfo.InvariantCulture);
        }
        new ZalteVo.Loader.HTTPRequest(ZalteVoSettings.instance.serverURL + "/api/" + route, done) { onError = delegate { done(null); } }.Post(body);
    }

    /// <summary>Sends and reads the reply into T; an unreadable or missing reply gives NETWORK_ERROR.</summary>
    internal static void Request<T>(string route, Action<T> callback, params object[] fields) where T : HttpResponse, new()
    {
        Send(route, delegate (string reply)
        {
            T response = null;
            try
            {
                if (reply != null) response = JsonUtility.FromJson<T>(reply);
            }
            catch (Exception)
            {
            }
            callback(response ?? new T { resultCode = NETWORK_ERROR });
        }, fields);
    }

    /// <summary>Sends and hands the reply on as a JSON tree with its resultCode.</summary>
    static void RequestJson(string route, Action<int, JSONNode> callback, params object[] fields)
    {
        Send(route, delegate (string reply)
        {
            JSONNode json = null;
            try
            {
                if (reply != null) json = JSONNode.Parse(reply);
            }
            catch (Exception)
            {
            }
            callback(json == null ? NETWORK_ERROR : json["resultCode"].AsInt, json ?? JSONNode.Parse("{}"));
        }, fields);
    }

    /// <summary>A login reply carries the account, which goes into the profile and the main menu's header on success.</summary>
    internal static void Login<T>(string route, Action<T> callback, params object[] fields) where T : LoginResponse, new()
    {
        Request<T>(route, delegate (T response)
        {
            if (response.resultCode == OK)
            {
                SingletonMono<FHPlayerProfile>.instance.SetLoginData(response);
                if (FHMainMenuPanel.instance != null) FHMainMenuPanel.instance.UpdateUserInfo();
            }
            callback(response);
        }, fields);
    }

    public static void ChangeNickName(string memberID, string nickname, Action<int, JSONNode> callback)
    {
        RequestJson("changeNickName", callback, "memberID", memberID, "nickname", nickname);
    }

    public static void ChangeAvatarType(FHPlayerProfile.AvatarType avatarType, Action<bool> callback)
    {
        Request<HttpResponse>("changeAvatarType", r => callback(r.resultCode == OK), "avatarType", (int)avatarType);
    }

    public static void ChangeCountryCode(string countryCode, Action<bool> callback)
    {
        Request<HttpResponse>("changeCountryCode", r => callback(r.resultCode == OK), "countryCode", countryCode);
    }

    /// <summary>Asks whether a Facebook (or KJ Club) id already has an account; data holds it if so.</summary>
    public static void CheckFBConnection(string fbID, Action<int, JSONNode> callback)
    {
        RequestJson("checkFBConnection", callback, "fbId", fbID);
    }

    public static void LogoutByFacebook()
    {
        Send("logoutByFacebook", delegate (string text) { });
    }

    public static void GetFirstLoginReward(string memberID, string inviterFbId, string inviterName, Action<int, JSONNode> callback)
    {
        RequestJson("getFirstLoginReward", callback, "memberID", memberID, "inviterFbId", inviterFbId, "inviterName", inviterName);
    }

    public static void GetInvitationReward(string memberID, Action<int, JSONNode> callback)
    {
        RequestJson("getInvitationReward", callback, "memberID", memberID);
    }

    /// <summary>Fills each friend's game nickname in place and hands back the same list.</summary>
    public static void GetFBFriendNickNames(List<FBFriendInfo> friends, Action<List<FBFriendInfo>> callback)
    {
        List<string> ids = friends.ConvertAll(f => f.userData.id);
        Request<NickNamesResponse>("getFBFriendNickNames", delegate (NickNamesResponse response)
        {
            for (int i = 0; response.nickNames != null && i < response.nickNames.Count && i < friends.Count; i++)
            {
                friends[i].nickname = response.nickNames[i];
            }
            callback(friends);
        }, "fbIds", ids);
    }

    /// <summary>The ranking list of the type; Friend ranks the player with the accounts of the given Facebook ids.</summary>
    public static void GetRanking(BFRankingType rankType, List<string> fbIds, Action<RankingResponse> callback)
    {
        Request("getRanking", callback, "rankType", (int)rankType, "fbIds", fbIds);
    }

    /// <summary>One round of the card mini game; choice 0 stops, 1 is Small, 2 is Big.</summary>
    public static void RequestMiniGameResult(int giftID, int choice, Action<int, JSONNode> callback)
    {
        RequestJson("miniGameResult", callback, "giftID", giftID, "choice", choice);
    }

    public static class LoginRequest
    {
        /// <summary>Registers the email on the current account; on success the login type becomes System.</summary>
        public static void RequestRegister(string email, string password, Action<RegisterResponse> callback)
        {
            Request<RegisterResponse>("register", delegate (RegisterResponse response)
            {
                if (response.resultCode == OK && response.registerSuccess) SavedSettings.instance.loginType = LoginType.System;
                callback(response);
            }, "email", email, "password", password);
        }

        public static void RequestLoginByUsername(string email, string password, Action<LoginByUsernameResponse> callback)
        {
            Login<LoginByUsernameResponse>("loginByUsername", delegate (LoginByUsernameResponse response)
            {
                if (response.resultCode == OK) SavedSettings.instance.loginType = LoginType.System;
                callback(response);
            }, "email", email, "password", password);
        }

        public static void LoginByFacebook(FBUserData user, Action<LoginByFacebookResponse> callback)
        {
            Login("loginByFacebook", callback, "fbId", user.id, "name", user.name, "picture", user.picture == null ? "" : user.picture.url);
        }

        public static void LoginByKJClub(string kjID, string email, Action<LoginByKJClubResponse> callback)
        {
            Login("loginByKJClub", callback, "mb_id", kjID, "email", email);
        }
    }

    public static class UserInfor
    {
        public static void CheckNickName(string nickname, Action<CheckNickNameResponse> callback)
        {
            Request("checkNickName", callback, "nickname", nickname);
        }

        public static void GetHeartInfor(Action<HeartInfo> callback)
        {
            Request("getHeartInfo", callback);
        }

        public static void GetGem(Action<GemResponse> callback)
        {
            Request("getGem", callback);
        }
    }

    public static class UtilityRequest
    {
        public static void RequestSendLog(LogData log, Action<bool> callback)
        {
            Request<HttpResponse>("sendLog", r => callback(r.resultCode == OK), "data", log.data, "type", log.type.ToString(), "time", log.time);
        }

        public static void GetBoardData(int page, Action<BoardResponse> callback)
        {
            Request("getBoardData", callback, "page", page);
        }

        public static void UserSeenSuggest(int id, Action<HttpResponse> callback)
        {
            Request("userSeenSuggest", callback, "id", id);
        }

        public static void SubmitSuggest(string content, Action<HttpResponse> callback)
        {
            Request("submitSuggest", callback, "content", content);
        }

        public static void DeleteSuggest(int id, Action<HttpResponse> callback)
        {
            Request("deleteSuggest", callback, "id", id);
        }
    }

    public static class ShopRequest
    {
        public static void GetListItemRequest(BFShopContentType shopType, Action<ShopDataResponse> callback)
        {
            Request("getShopList", callback, "shopType", (int)shopType);
        }

        public static void PurchaseItemRequest(string itemId, Action<int, PurchaseResponse> callback)
        {
            Request<PurchaseResponse>("purchaseItem", r => callback(r.resultCode, r), "itemId", itemId);
        }

        public static void GiftItemRequest(string itemId, string nickname, Action<int, PurchaseResponse> callback)
        {
            Request<PurchaseResponse>("giftItem", r => callback(r.resultCode, r), "itemId", itemId, "nickname", nickname);
        }

        /// <summary>Hands a store receipt to the server, which delivers the bought rubies to the gift box.</summary>
        public static void VerifyPurchase(string iap, string receipt, Action<bool> callback)
        {
            Request<HttpResponse>("verifyPurchase", r => callback(r.resultCode == OK), "iap", iap, "receipt", receipt);
        }
    }

    public static class BoxItem
    {
        public static void RequestGiftsInfo(Action<BoxItemInfoResponse> callback)
        {
            Request("getGiftsInfo", callback);
        }

        public static void RequestGetTotalGift(Action<TotalGiftResponse> callback)
        {
            Request("getTotalGift", callback);
        }

        /// <summary>Takes a gift out of the box; the server adds it to the account.</summary>
        public static void ReceiveGift(int giftID, Action<ReceiveGiftResponse> callback)
        {
            Request("receiveGift", callback, "giftID", giftID);
        }
    }

    public static class GunRequest
    {
        /// <summary>Reloads the owned guns into the profile (expired ones are gone).</summary>
        public static void GetListGun(Action<GetGunsResponse> callback)
        {
            Request<GetGunsResponse>("getListGun", delegate (GetGunsResponse response)
            {
                if (response.resultCode == OK) SingletonMono<FHPlayerProfile>.instance.SetGuns(response);
                callback(response);
            });
        }

        /// <summary>Makes an owned gun the current one on the server, so that a later list or login keeps it.</summary>
        public static void ChooseGun(int gunID)
        {
            Send("chooseGun", delegate (string text) { }, "gunID", gunID);
        }

        /// <summary>Upgrades an owned gun with its cards; the reply holds the next level's gun id and the cards left.</summary>
        public static void UpgradeGun(int gunID, Action<UpgradeGunResponse> callback)
        {
            Request("upgradeGun", callback, "gunID", gunID);
        }
    }
}
