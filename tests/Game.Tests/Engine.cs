using System;
using System.IO;
using System.Reflection;
using Facebook.Unity;
using ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalteVo;
using ZalteVo.Facebook;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine, its own saved-data folder and the game's statics as at launch;
// StartServer points the game at a fresh server stand-in. The helpers build objects as a scene or prefab would.
public abstract class GameTest : IDisposable
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    protected GameServer server;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        FrameLoop.Reset();
        PlayerPrefs.DeleteAll();
        typeof(SavedSettings).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GUIMessageDialog.isShowing = false;
        GUIMessageDialog.content = null;
        FHNetworkManager.IsDailyBonus = FHNetworkManager.IsShowEvent = false;
        FHMainMenuPanel.instance = null;
        FB.LogOut();
        FB.TestAccessToken = null;
        FB.TestGraph.Clear();
        FB.TestHeld = null;
        FB.SentRequests.Clear();
        FB.Posts.Clear();
        FBGraph.errorHandler = null;
        UnityEngine.Purchasing.UnityPurchasing.TestReceipt = null;
        UnityEngine.Advertisements.Advertisement.TestAd = null;
        GameResources.assetBundle = null;
    }

    protected GameServer StartServer()
    {
        server = new GameServer();
        server.Start();
        ZalteVoSettings.instance.serverURL = server.BaseUrl;
        ZalteVoSettings.instance.roomServerURL = server.RoomUrl;
        return server;
    }

    // An account on the server with the session the device keeps, as after a login.
    protected Account SignIn(string name, int level = 1)
    {
        var a = server.State.NewAccount();
        a.sig = "sig" + a.memberID;
        a.user_name = name;
        a.level = level;
        var p = Profile;
        p.memberID = a.memberID;
        p.sig = a.sig;
        p.user_name = name;
        p.level = level;
        return a;
    }

    // Steps frames until done() holds; fails the test when it never does.
    protected static void RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        Assert.True(FrameLoop.RunUntil(done, maxFrames), "the frame loop did not reach the expected state");
    }

    protected static FHPlayerProfile Profile => FHPlayerProfile.instance;
    protected static string SceneName => SceneManager.GetActiveScene().name;
    protected static string Text(int id, params object[] args) => FHLocalization.instance.GetString(id, args);

    protected static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        FrameLoop.Step();
    }

    protected static GameObject Go(string name, Component parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    protected static T Add<T>(string name, Component parent = null, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    // A private or serialized field, set or read as the scene would.
    protected static void Set(object o, string field, object value) { Field(o, field).SetValue(o, value); }
    protected static T Get<T>(object o, string field) { return (T)Field(o, field).GetValue(o); }

    static FieldInfo Field(object o, string name)
    {
        for (var t = o.GetType(); ; t = t.BaseType)
        {
            var f = t.GetField(name, Fields | BindingFlags.DeclaredOnly);
            if (f != null) return f;
        }
    }

    // Gives each empty public or [SerializeField] object or component field of c a child of its own, as the prefab would.
    protected static T Fill<T>(T c) where T : Component
    {
        for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            foreach (var f in t.GetFields(Fields | BindingFlags.DeclaredOnly))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(c) == null)
                {
                    if (f.FieldType == typeof(GameObject)) f.SetValue(c, Go(f.Name, c));
                    else if (typeof(Component).IsAssignableFrom(f.FieldType) && !f.FieldType.IsAbstract && f.FieldType != typeof(Transform))
                        f.SetValue(c, Go(f.Name, c).AddComponent(f.FieldType));
                }
        return c;
    }

    protected static T Slider<T>(Component parent = null) where T : SliderController
    {
        return Fill(Add<T>(typeof(T).Name, parent));
    }

    // A chest's gun card as its prefab holds it: the gun's card bar and the gold bar.
    protected static GunCardController GunCard()
    {
        var card = Add<GunCardController>("GunCard");
        card.gunSliderController = Slider<GunSliderController>(card);
        card.goldSliderController = Slider<GoldSliderController>(card);
        return Fill(card);
    }

    // The scene's GuiManager with every dialog a plain, hidden one (tests swap in real ones).
    protected static GuiManager Gui()
    {
        var gui = Add<GuiManager>("GuiManager");
        foreach (var f in typeof(GuiManager).GetFields())
            if (f.FieldType == typeof(UIBaseDialogHandler)) f.SetValue(gui, Add<ShownDialog>(f.Name, null, false));
        gui.blackBorder = Add<UISprite>("BlackBorder").gameObject;
        return gui;
    }

    public virtual void Dispose()
    {
        FrameLoop.Reset();
        if (server != null) server.Stop();
    }
}

// A plain dialog that keeps what it was shown with.
public class ShownDialog : UIBaseDialogHandler
{
    public object parameter;
    public override void OnBeginShow(object parameter) { this.parameter = parameter; }
}
