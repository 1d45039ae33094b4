using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

// Shared scene-building helpers of the issue 7 tests (main menu, lobby, dialogs, guns).
public abstract class Issue7Test : GameTest
{
    protected static string SceneName => SceneManager.GetActiveScene().name;
    protected static FHPlayerProfile Profile => FHPlayerProfile.instance;

    protected Issue7Test()
    {
        SavedSettings.instance.loginType = LoginType.Normal;
        FHNetworkManager.IsDailyBonus = FHNetworkManager.IsShowEvent = false;
        new GameObject("Localization").AddComponent<FHLocalization>();
    }

    protected static void LoadScene(string name)
    {
        SceneManager.LoadScene(name);
        FrameLoop.Step();
    }

    // Signs in as the start button does (the main menu is then loaded); setup shapes the device's account first.
    protected ServerStandIn.Account SignIn(System.Action<ServerStandIn.Account> setup = null)
    {
        StartServer();
        var account = server.State.NewAccount();
        account.deviceId = SystemHelper.deviceUniqueID;
        setup?.Invoke(account);
        FHNetworkManager.RequestLoginToHttpServer(true);
        RunUntil(() => SceneName == "MainMenu");
        return account;
    }

    protected static T Dialog<T>(string name) where T : UIBaseDialogHandler
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    // The scene's GuiManager with every dialog a plain, hidden one (tests swap in real ones).
    protected static GuiManager Gui()
    {
        var gui = new GameObject("GuiManager").AddComponent<GuiManager>();
        foreach (var f in typeof(GuiManager).GetFields())
            if (f.FieldType == typeof(UIBaseDialogHandler)) f.SetValue(gui, Dialog<ShownDialog>(f.Name));
        gui.blackBorder = Label<UISprite>().gameObject;
        return gui;
    }

    protected static UIButton Button(MonoBehaviour target, string method, string name = "Button")
    {
        var b = new GameObject(name).AddComponent<UIButton>();
        b.onClick.Add(new EventDelegate(target, method));
        return b;
    }

    protected static void Click(Component c)
    {
        UICamera.selectedObject = c.gameObject;
        c.gameObject.SendMessage("OnClick");
    }

    protected static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    protected static T Child<T>(GameObject parent, string name) where T : Component => Child(parent, name).AddComponent<T>();
    protected static T Label<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
    protected static void SetPrivate(object o, string field, object value) => o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, value);
}

// A plain dialog that keeps what it was shown with.
public class ShownDialog : UIBaseDialogHandler
{
    public object parameter;
    public override void OnBeginShow(object parameter) { this.parameter = parameter; }
}
