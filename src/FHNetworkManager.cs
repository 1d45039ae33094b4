using System.Collections.Generic;
using SocketIOClient.Messages;

/// <summary>
/// Signs in to the game server and holds the online room client.
/// </summary>
public class FHNetworkManager : SingletonMono<FHNetworkManager>
{
    /// <summary>Set by a login that granted the daily bonus; the main menu clears it.</summary>
    public static bool IsDailyBonus;
    /// <summary>The event page is shown once a run.</summary>
    public static bool IsShowEvent;
    /// <summary>The room server connection.</summary>
    public static readonly IClient client = new FHRoomClient();

    static readonly List<string> shownNotices = new List<string>();

    /// <summary>
    /// Logs in with the saved login type and goes to the main menu. A guest (Normal) is found by
    /// the device; Facebook, while the SDK is signed in, by the Facebook id; the others keep the
    /// account of the saved session. A failure offers a retry. The first login of a run by Facebook
    /// asks for the first-login reward.
    /// </summary>
    public static void RequestLoginToHttpServer(bool isFirstLogin)
    {
        FHPlayerProfile profile = SingletonMono<FHPlayerProfile>.instance;
        LoginType loginType = SavedSettings.instance.loginType;
        if (loginType == LoginType.Normal)
        {
            profile.memberID = string.Empty;
            profile.sig = string.Empty;
        }
        profile.isRefreshing = true;
        bool byFacebook = profile.IsLoggedByFB();
        FHHttpClient.Login<LoginResponse>(byFacebook ? "loginByFacebook" : "loginByGuest", delegate (LoginResponse response)
        {
            profile.isRefreshing = false;
            if (response.resultCode != FHHttpClient.OK)
            {
                SingletonMono<GuiManager>.instance.ShowError(response.resultCode, delegate (FH.MessageBox.DialogResult result)
                {
                    RequestLoginToHttpServer(isFirstLogin);
                    return true;
                });
                return;
            }
            IsDailyBonus = response.IsDailyBonus;
            if (byFacebook) BFUIFacebook.RequestGetFacebookLoginReward(isFirstLogin);
            SingletonMono<FHLoadingManager>.instance.LoadToScene("MainMenu");
        }, "deviceId", SystemHelper.deviceUniqueID, "loginType", (int)loginType, "fbId", byFacebook ? Facebook.Unity.AccessToken.CurrentAccessToken.UserId : "");
    }

    /// <summary>Shows the server notices not shown yet this run, in one message.</summary>
    public static void RequestNotice()
    {
        FHHttpClient.Request<NoticeResponse>("getNotice", delegate (NoticeResponse response)
        {
            if (response.resultCode != FHHttpClient.OK || response.notices == null) return;
            List<string> news = response.notices.FindAll(n => !shownNotices.Contains(n));
            if (news.Count == 0) return;
            shownNotices.AddRange(news);
            GUIMessageDialog.Show(null, string.Join("\n", news), string.Empty);
        });
    }

    /// <summary>
    /// Connects the room client to the room server (once, telling it who plays) and resets its
    /// handlers to the room's own; the scene then adds its handlers.
    /// </summary>
    public static void ConnectRoomServer()
    {
        if (!client.IsConnected)
        {
            client.Connect(ZalteVo.ZalteVoSettings.instance.roomServerURL);
            client.SendRequest(new Request_Properties(SingletonMono<FHPlayerProfile>.instance.memberID), typeof(Response_Properties), null);
        }
        client.ClearAllMessHandler();
        client.RegisterHandlers();
    }

    public static void SendMessageToServer(IMessage message)
    {
        client.SendGameMessage(message);
    }
}
