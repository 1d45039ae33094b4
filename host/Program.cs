using System;
using ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using ZalteVo;

// The start: does the engine's part. Starts the server stand-in, points the game at it, loads the Intro
// scene (built here as the scene holds it) and runs the frame loop until Application.Quit; with
// --until-menu it also ends once the main menu scene is reached.
public static class Program
{
    public static void Main(string[] args)
    {
        bool untilMenu = Array.IndexOf(args, "--until-menu") >= 0;
        var server = new GameServer();
        server.Start();
        ZalteVoSettings.instance.serverURL = server.BaseUrl;
        ZalteVoSettings.instance.roomServerURL = server.RoomUrl;
        Debug.Log("server stand-in at " + server.BaseUrl);
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.LoadScene("Intro");
        while (!FrameLoop.QuitRequested && !(untilMenu && Application.loadedLevelName == "MainMenu"))
        {
            FrameLoop.Step();
            System.Threading.Thread.Sleep(33);
        }
        server.Stop();
    }

    public static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("scene loaded: " + scene.name);
        if (scene.name == "Intro") BuildIntro();
    }

    // The Intro scene: the kept managers (SceneManager with FHSceneManager and FHLocalization, the loading
    // screen), the GUI with its message box, and Patcher, which runs the start.
    public static void BuildIntro()
    {
        var sceneManager = new GameObject("SceneManager");
        sceneManager.AddComponent<FHSceneManager>();
        sceneManager.AddComponent<FHLocalization>();

        var loading = new GameObject("LoadingManager").AddComponent<FHLoadingManager>();
        var panel = Child<FHLoadingProgressPanel>(loading, "ProgressPanel");
        panel.loading = Child<UILabel>(panel, "Loading");
        panel.percent = Child<UILabel>(panel, "Percent");
        panel.tip = Child<UILabel>(panel, "Tip");
        panel.progress = Child<UISlider>(panel, "Progress");
        loading.progressPanel = panel;
        loading.logo = Child<UISprite>(loading, "Logo");

        var gui = new GameObject("GuiManager").AddComponent<GuiManager>();
        var dialog = Child<GUIMessageDialog>(gui, "MessageDialog");
        dialog.contentLabel = Child<UILabel>(dialog, "Content");
        dialog.captionLabel = Child<UILabel>(dialog, "Caption");
        dialog.cancelButton = Child<UIButton>(dialog, "Cancel").gameObject;
        dialog.gameObject.SetActive(false);
        gui.guiMessageDialog = dialog;

        new GameObject("Patcher").AddComponent<Patcher>();
    }

    static T Child<T>(Component parent, string name) where T : Component
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        return go.AddComponent<T>();
    }
}
