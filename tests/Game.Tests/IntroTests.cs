using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using FH.MessageBox;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZalteVo;

// The start (the host's Intro scene and Patcher) through to the main menu, and the staged scene transitions.
public class IntroTests : GameTest
{
    /// <summary>
    /// These are the panel's loading text and the no-server dialog text expected while Korean is
    /// the saved language.
    /// </summary>
    const string Korean = "다운 로딩중...", NoServer = "서버에 연결할 수 없습니다, 나중에 다시 시도하십시오";

    public IntroTests()
    {
        // As in a fresh process: no content package loaded.
        const BindingFlags s = BindingFlags.NonPublic | BindingFlags.Static;
        ((System.Collections.IDictionary)typeof(AssetBundleManager).GetField("s_LoadedAssetBundles", s).GetValue(null)).Clear();
        ((System.Collections.IList)typeof(AssetBundleManager).GetField("s_Loaders", s).GetValue(null)).Clear();
        // The three statics are found by name. The loaded-bundle map and the loader list are
        // emptied and the loading loop is dropped, so a bundle from an earlier test can't count as
        // loaded. If a field is renamed, GetField returns null and the constructor throws.
        typeof(AssetBundleManager).GetField("s_LoadingLoop", s).SetValue(null, null);
    }

    // Starts the server stand-in and loads the Intro scene as the host does, the saved language Korean.
    void StartGame(string areaCode = "", params string[] unanswered)
    {
        StartServer();
        // Hung paths are registered before the scene loads, so the very first request to them
        // already goes unanswered.
        foreach (string path in unanswered) Answer(path, false);
        SavedSettings.instance.language = FHLocalization.Language.Korean;
        SavedSettings.instance.areaCode = areaCode;
        // The handler is added before LoadScene so it runs for Intro too. Dispose removes it, so
        // it isn't added twice across tests.
        SceneManager.sceneLoaded += Program.OnSceneLoaded;
        SceneManager.LoadScene("Intro");
    }

    void Answer(string path, bool answered)
    {
        // Uses the same lock that Dispose takes on this set.
        lock (server.Content.Unanswered) if (answered) server.Content.Unanswered.Remove(path); else server.Content.Unanswered.Add(path);
    }

    public override void Dispose()
    {
        SceneManager.sceneLoaded -= Program.OnSceneLoaded;
        // server stays null in tests that never start it, such as the auto-intro test.
        if (server != null) lock (server.Content.Unanswered) server.Content.Unanswered.Clear();
        base.Dispose();
    }

    static bool At(string scene) { return Application.loadedLevelName == scene; }
    static FHLoadingProgressPanel Panel { get { return SingletonMono<FHLoadingManager>.instance.progressPanel; } }
    static GUIMessageDialog Dialog { get { return SingletonMono<GuiManager>.instance.guiMessageDialog; } }

    // One-second frames, for the waits of 5 and 30 seconds.
    static void RunSeconds(Func<bool> done)
    {
        // Runs at most 200 one-second frames. The final Assert fails the test if done never turned
        // true.
        for (int i = 0; i < 200 && !done(); i++) FrameLoop.Step(1f);
        Assert.True(done());
    }

    [Fact]
    public void StartLooksUpTheAreaAndReachesTheMainMenuWithTheGameResources()
    {
        StartGame();
        // Set before the first frame, so the geo lookup answers KR. That code is then saved and
        // copied to Profile.
        server.State.CountryCode = "KR";
        RunUntil(() => At("Intro") && Panel.loading.text != "");
        Assert.Equal(Korean, Panel.loading.text);
        Assert.Equal("FB_ui_logo_korea", SingletonMono<FHLoadingManager>.instance.logo.spriteName);
        Assert.NotEqual("", Panel.tip.text);
        // The main menu counts as reached only once the loading panel has hidden, at 100 %.
        RunUntil(() => At("MainMenu") && !Panel.gameObject.activeSelf);
        Assert.Equal("로딩중", Panel.loading.text);
        Assert.Equal("100 %", Panel.percent.text);
        Assert.NotNull(GameResources.assetBundle);
        // Assert.Same checks that GameResources holds the very bundle the manager loaded.
        Assert.Same(AssetBundleManager.GetLoadedAssetBundle("gameresources"), GameResources.assetBundle);
        Assert.Equal("KR", SavedSettings.instance.areaCode);
        Assert.Equal("KR", Profile.AreaCode);
    }

    [Fact]
    public void SavedAreaCodeSkipsTheGeoLookUp()
    {
        // JP is saved and /geo is left hanging, so reaching the menu shows that no geo request is
        // waited on.
        StartGame("JP", "/geo");
        RunUntil(() => At("MainMenu"));
        Assert.Equal("JP", Profile.AreaCode);
    }

    [Fact]
    public void OtherStoreVersionShowsTheUpdateDialogWhichOpensTheStoreAndQuits()
    {
        StartGame();
        // A store version of 1.1 brings up the update notice. OK then opens the store page and
        // asks the frame loop to quit.
        server.State.Version = "1.1";
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal("Notice", Dialog.captionLabel.text);
        Assert.Equal("The latest version is 1.1. Please update to play", Dialog.contentLabel.text);
        Dialog.OnOkClick();
        Assert.Equal("market://details?id=com.zaltevo.battlefishing", Application.openedURLs[Application.openedURLs.Count - 1]);
        Assert.True(FrameLoop.QuitRequested);
    }

    [Fact]
    public void UnansweredVersionHostShowsRetryCancelAndRetrySucceedsOnceItAnswers()
    {
        StartGame("", "/version.json");
        // An unanswered version request shows a Retry/Cancel no-server dialog. Once the path
        // answers, OK (Retry) goes on to the menu.
        RunSeconds(() => GUIMessageDialog.isShowing);
        Assert.Equal(NoServer, Dialog.contentLabel.text);
        Assert.Equal(MessageBoxButtons.RetryCancel, GUIMessageDialog.buttons);
        Answer("/version.json", true);
        Dialog.OnOkClick();
        RunUntil(() => At("MainMenu"));
    }

    // gameresources hangs past the 30 s watchdog while a second bundle of the same loader finishes,
    // or is answered 404: one dialog; a Retry that fails the same way shows it again, and a Retry
    // once it is answered fetches gameresources and keeps the finished bundle.
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void BundleFailingOnceShowsOneDialogAndRetryReachesTheMainMenu(bool notFound)
    {
        const string path = "/bundles/1/Android/gameresources";
        // In the 404 case, the path is listed in Missing and answered at once. In the hang case,
        // it is listed as unanswered instead.
        StartGame("", notFound ? new string[0] : new[] { path });
        // A second bundle served from the same content, which must finish and stay loaded through
        // the retry.
        server.Content.Bundles["extra"] = new();
        if (notFound) lock (server.Content.Missing) server.Content.Missing.Add(path);
        var log = new StringWriter();
        TextWriter stdout = Console.Out;
        // Console output is captured so the "Message [" lines in it can be counted as dialogs
        // shown.
        Console.SetOut(log);
        try
        {
            RunSeconds(() => GUIMessageDialog.isShowing);
            FrameLoop.Step();
            // Two more frames confirm that no second dialog follows the first.
            FrameLoop.Step();
        }
        finally
        {
            // Restored in finally, so a failed wait doesn't leave later output captured.
            Console.SetOut(stdout);
        }
        Assert.Single(Regex.Matches(log.ToString(), Regex.Escape("Message [")));
        Assert.Equal(NoServer, Dialog.contentLabel.text);
        Dialog.OnOkClick();
        Assert.False(GUIMessageDialog.isShowing);
        // A Retry while the bundle still fails must raise the dialog again.
        RunSeconds(() => GUIMessageDialog.isShowing);
        Answer(path, true);
        lock (server.Content.Missing) server.Content.Missing.Clear();
        // Now answered and no longer 404, Retry fetches gameresources, and extra is still loaded
        // afterwards.
        Dialog.OnOkClick();
        RunUntil(() => At("MainMenu"));
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("gameresources"));
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("extra"));
    }

    // Asked for before the cache is ready, a bundle counts as loaded only once it is.
    [Fact]
    public void BundleAskedForBeforeTheCacheIsReadyLoadsOnceItIs()
    {
        StartServer();
        bool initialized = false, finished = false;
        float progress = -1;
        AssetBundleManager.onFinish = () => finished = true;
        // Init must finish before the cache is marked unready, so only the bundle load meets it.
        AssetBundleManager.Init(server.BaseUrl + "/bundles", () => initialized = true);
        RunUntil(() => initialized);
        Caching.ready = false;
        try
        {
            AssetBundleManager.LoadAssetBundle("gameresources", l => progress = l.progress);
            for (int i = 0; i < 10; i++) FrameLoop.Step();
            Assert.False(finished);
            // progress moving from -1 to 0 shows the callback ran but reported nothing loaded, and
            // onFinish did not fire within 10 frames.
            Assert.Equal(0f, progress);
        }
        finally { Caching.ready = true; }
        RunUntil(() => finished);
        Assert.NotNull(AssetBundleManager.GetLoadedAssetBundle("gameresources"));
    }

    [Fact]
    public void AutoIntroLoadsTheIntroOnlyWithoutTheSceneManagerObject()
    {
        // While an object named SceneManager exists, FHAutoIntro loads nothing and no scene name
        // is set after a frame. Once that object is destroyed, a new FHAutoIntro loads Intro.
        var sceneManager = new GameObject("SceneManager");
        new GameObject("Scene").AddComponent<FHAutoIntro>();
        FrameLoop.Step();
        Assert.True(At(""));
        UnityEngine.Object.DestroyImmediate(sceneManager);
        new GameObject("Scene").AddComponent<FHAutoIntro>();
        RunUntil(() => At("Intro"));
    }

    [Theory]
    [InlineData("MainMenu")]
    [InlineData("FishHuntMulti")]
    [InlineData("FishHuntOnline")]
    [InlineData("FishHuntSingle")]
    [InlineData("singlelobby")]
    public void EachLoadingTransitionReachesItsScene(string scene)
    {
        StartServer();
        // A bare loading manager whose panel has only a percent label and a slider is enough for
        // the transition to finish at 100 % with the panel hidden.
        var manager = new GameObject("LoadingManager").AddComponent<FHLoadingManager>();
        var panel = new GameObject("ProgressPanel").AddComponent<FHLoadingProgressPanel>();
        panel.transform.SetParent(manager.transform);
        panel.percent = panel.gameObject.AddComponent<UILabel>();
        panel.progress = panel.gameObject.AddComponent<UISlider>();
        manager.progressPanel = panel;
        manager.LoadToScene(scene);
        RunUntil(() => At(scene) && !panel.gameObject.activeSelf);
        Assert.Equal("100 %", panel.percent.text);
    }
}
