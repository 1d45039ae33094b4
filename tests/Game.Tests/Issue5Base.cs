using System.Reflection;
using Facebook.Unity;
using ServerStandIn;
using UnityEngine;
using ZalteVo.Facebook;

// Issue 5 tests: statics the game keeps across tests are reset; objects are built as the scenes would.
public abstract class Issue5Test : GameTest
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    protected Issue5Test()
    {
        typeof(SavedSettings).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        FB.LogOut();
        FB.TestAccessToken = null;
        FB.TestGraph.Clear();
        FB.SentRequests.Clear();
        FBGraph.errorHandler = null;
        FHMainMenuPanel.instance = null;
        FHNetworkManager.IsShowEvent = GUIMessageDialog.isShowing = false;
        new GameObject("Localization").AddComponent<FHLocalization>();
    }

    protected static GameObject Go(string name, Transform parent) { var go = new GameObject(name); go.transform.SetParent(parent); return go; }
    protected static T Make<T>(string name, Transform parent) where T : Component { return Go(name, parent).AddComponent<T>(); }
    protected static void Set(object o, string field, object value) { o.GetType().GetField(field, Fields).SetValue(o, value); }
    protected static T Get<T>(object o, string field) { return (T)o.GetType().GetField(field, Fields).GetValue(o); }
    protected static bool Active(object o, string field) { object v = Get<object>(o, field); return v is GameObject g ? g.activeSelf : ((Component)v).gameObject.activeSelf; }
    protected static string Text(int id, params object[] args) { return FHLocalization.instance.GetString(id, args); }

    // Gives each empty public or [SerializeField] object/widget field a child of its own, as the prefab would.
    protected static T Fill<T>(T c) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                {
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(f.Name, c.transform));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform)) f.SetValue(c, Go(f.Name, c.transform).AddComponent(f.FieldType));
                }
        return c;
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
        var d = Fill(Make<GUIMessageDialog>("MessageDialog", null));
        d.gameObject.SetActive(false);
        return GuiManager.instance.guiMessageDialog = d;
    }

    // The friends/account screen with its email dialog, as in the main menu scene.
    protected static BFUIFacebook MakeFriendScreen()
    {
        var f = new GameObject("guiBFFacebook").AddComponent<BFUIFacebook>();
        var d = Fill(Make<LoginSystemController>("LoginDialog", f.transform));
        Set(f, "loginDialog", d.transform);
        Fill(f).confirmLogoutDialog.defaultValue = "LOGOUT";
        Fill(f.confirmLogoutDialog).gameObject.SetActive(false);
        for (int i = 0; i < 2; i++) Fill(Make<UIShopTabController>("Tab" + i, f.tabs.transform)).dataIndex = i;
        foreach (SystemLoginType type in new[] { SystemLoginType.Login, SystemLoginType.Register })
            Fill(Make<UILoginTabController>(type + "Tab", d.tabList.transform)).TabType = type;
        d.gameObject.SetActive(false);
        f.gameObject.SetActive(false);
        return (BFUIFacebook)(GuiManager.instance.guiBFFacebook = f);
    }
}
