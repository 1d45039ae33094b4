using System.Reflection;
using Facebook.Unity;
using ServerStandIn;
using UnityEngine;
using ZalteVo.Facebook;

// Issue 5 tests: statics the game keeps across tests are reset; objects are built as the scenes would.
public abstract class Issue5Test : GameTest
{
    protected Issue5Test()
    {
        typeof(SavedSettings).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        FB.LogOut();
        FB.TestAccessToken = null;
        FB.TestGraph.Clear();
        FB.SentRequests.Clear();
        FBGraph.errorHandler = null;
        FHMainMenuPanel.instance = null;
        FHNetworkManager.IsShowEvent = false;
        GUIMessageDialog.isShowing = false;
        new GameObject("Localization").AddComponent<FHLocalization>();
    }

    protected static GameObject Go(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent);
        return go;
    }

    protected static T Make<T>(string name, Transform parent) where T : Component
    {
        return Go(name, parent).AddComponent<T>();
    }

    protected static void Set(object o, string field, object value)
    {
        o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(o, value);
    }

    protected static T Get<T>(object o, string field)
    {
        return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
    }

    protected static string Text(int id, params object[] args)
    {
        return FHLocalization.instance.GetString(id, args);
    }

    // An account on the server with the session the device keeps, as after a login.
    protected Account SignIn(string name, int level = 1)
    {
        var a = server.State.NewAccount();
        a.sig = "sig" + a.memberID;
        a.user_name = name;
        a.level = level;
        var p = FHPlayerProfile.instance;
        p.memberID = a.memberID;
        p.sig = a.sig;
        p.user_name = name;
        p.level = level;
        return a;
    }

    protected void SignInFacebook(string id, string name)
    {
        FB.TestAccessToken = new AccessToken { UserId = id };
        FB.TestGraph["/me?fields=id,name,picture.width(50).height(50)"] = "{\"id\":\"" + id + "\",\"name\":\"" + name
            + "\",\"picture\":{\"data\":{\"url\":\"" + server.BaseUrl + "/pic/" + id + ".png\"}}}";
    }

    protected static GUIMessageDialog MakeMessageDialog()
    {
        var d = Make<GUIMessageDialog>("MessageDialog", null);
        d.contentLabel = Make<UILabel>("Content", d.transform);
        d.captionLabel = Make<UILabel>("Caption", d.transform);
        d.cancelButton = Go("Cancel", d.transform);
        d.gameObject.SetActive(false);
        GuiManager.instance.guiMessageDialog = d;
        return d;
    }

    // The friends/account screen with its email dialog, as in the main menu scene.
    protected static BFUIFacebook MakeFriendScreen()
    {
        var f = new GameObject("guiBFFacebook").AddComponent<BFUIFacebook>();
        Transform t = f.transform;
        f.confirmLogoutDialog = Make<ConfirmLogoutDialog>("ConfirmLogout", t);
        f.confirmLogoutDialog.confirmInput = Make<UIInput>("Input", f.confirmLogoutDialog.transform);
        f.confirmLogoutDialog.defaultValue = "LOGOUT";
        f.confirmLogoutDialog.gameObject.SetActive(false);
        f.infiniteList = Make<InfiniteListPopulator>("List", t);
        f.facebookLoginHeader = Go("FacebookHeader", t);
        f.loginSystemHeader = Go("SystemHeader", t);
        f.kjLoginHeader = Go("KJHeader", t);
        f.facebookLoginButton = Make<UIButton>("FacebookLogin", t);
        f.facebookLogoutButton = Make<UIButton>("FacebookLogout", t);
        f.facebookInviteButton = Make<UIButton>("Invite", t);
        f.tabs = Go("Tabs", t);
        for (int i = 0; i < 2; i++)
        {
            var tab = Make<UIShopTabController>("Tab" + i, f.tabs.transform);
            tab.dataIndex = i;
            tab.selectedObject = Go("Selected", tab.transform);
        }
        f.allToggle = Make<UIToggle>("All", t);
        f.welcomeLabel = Make<UILabel>("Welcome", t);
        f.loadingPanel = Go("Loading", t);
        Set(f, "descriptionLabel", Go("Description", t));
        Set(f, "nameLabel", Make<UILabel>("Name", t));
        Set(f, "systemLoginButton", Make<UIButton>("SystemLogin", t));
        Set(f, "systemLogoutButton", Make<UIButton>("SystemLogout", t));
        Set(f, "loginGreyBG", Go("Grey", t));
        Set(f, "dialogAppearPos", new Vector3(0, -600, 0));
        var d = Make<LoginSystemController>("LoginDialog", t);
        Set(f, "loginDialog", d.transform);
        d.emailInput = Make<UIInput>("Email", d.transform);
        d.passInput = Make<UIInput>("Pass", d.transform);
        d.conformPassInput = Make<UIInput>("Confirm", d.transform);
        d.errorLabel = Make<UILabel>("Error", d.transform);
        d.conformPassLine = Go("ConfirmLine", d.transform);
        d.loadingObject = Go("Loading", d.transform);
        d.loginButton = Go("LoginButton", d.transform);
        d.registerButton = Go("RegisterButton", d.transform);
        d.tabList = Go("TabList", d.transform);
        foreach (SystemLoginType type in new[] { SystemLoginType.Login, SystemLoginType.Register })
        {
            var tab = Make<UILoginTabController>(type + "Tab", d.tabList.transform);
            tab.TabType = type;
            tab.selectedObject = Go("Selected", tab.transform);
        }
        d.gameObject.SetActive(false);
        f.sampleUniWeb = Make<UniWebView>("WebTemplate", t);
        f.webViewAnchor = Go("WebAnchor", t);
        f.kjClubLoginButton = Go("KJLogin", t);
        f.kjClubLogoutButton = Go("KJLogout", t);
        f.gameObject.SetActive(false);
        GuiManager.instance.guiBFFacebook = f;
        return f;
    }

    protected static bool Active(object o, string field)
    {
        object v = Get<object>(o, field);
        return v is GameObject g ? g.activeSelf : ((Component)v).gameObject.activeSelf;
    }
}
