using Facebook.Unity;
using UnityEngine;
using ZalteVo.Facebook;

// Tests of the account, friends, board, option and menu screens: objects are built as the scenes would.
public abstract class AccountScreenTest : GameTest
{
    protected AccountScreenTest()
    {
        new GameObject("Localization").AddComponent<FHLocalization>();
    }

    protected static bool Active(object o, string field) { object v = Get<object>(o, field); return v is GameObject g ? g.activeSelf : ((Component)v).gameObject.activeSelf; }

    // The Facebook user a log-in signs into; signedIn: the SDK is already signed in with the Facebook login type.
    protected void SignInFacebook(string id, string name, bool signedIn = false)
    {
        FB.TestAccessToken = new AccessToken { UserId = id };
        FB.TestGraph["/me?fields=id,name,picture.width(50).height(50)"] = "{\"id\":\"" + id + "\",\"name\":\"" + name
            + "\",\"picture\":{\"data\":{\"url\":\"" + server.BaseUrl + "/pic/" + id + ".png\"}}}";
        if (!signedIn) return;
        FBLogin.PromptForLogin(() => { });
        SavedSettings.instance.loginType = LoginType.Facebook;
    }

    protected static GUIMessageDialog MakeMessageDialog()
    {
        var d = Fill(Add<GUIMessageDialog>("MessageDialog"));
        d.gameObject.SetActive(false);
        return GuiManager.instance.guiMessageDialog = d;
    }

    // The friends/account screen with its email dialog, as in the main menu scene.
    protected static BFUIFacebook MakeFriendScreen()
    {
        var f = new GameObject("guiBFFacebook").AddComponent<BFUIFacebook>();
        var d = Fill(Add<LoginSystemController>("LoginDialog", f.transform));
        Set(f, "loginDialog", d.transform);
        Fill(f).confirmLogoutDialog.defaultValue = "LOGOUT";
        Fill(f.confirmLogoutDialog).gameObject.SetActive(false);
        for (int i = 0; i < 2; i++) Fill(Add<UIShopTabController>("Tab" + i, f.tabs.transform)).dataIndex = i;
        foreach (SystemLoginType type in new[] { SystemLoginType.Login, SystemLoginType.Register })
            Fill(Add<UILoginTabController>(type + "Tab", d.tabList.transform)).TabType = type;
        d.gameObject.SetActive(false);
        f.gameObject.SetActive(false);
        return (BFUIFacebook)(GuiManager.instance.guiBFFacebook = f);
    }
}
