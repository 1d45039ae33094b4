using UnityEngine;

// Shared scene-building helpers of the main menu tests (main menu, lobby, dialogs, guns).
public abstract class MainMenuTest : GameTest
{
    protected MainMenuTest()
    {
        new GameObject("Localization").AddComponent<FHLocalization>();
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

    protected static T Label<T>() where T : Component => new GameObject(typeof(T).Name).AddComponent<T>();
}
