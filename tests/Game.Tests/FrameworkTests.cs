using System;
using System.Collections.Generic;
using System.Text.Json;
using ServerStandIn;
using UnityEngine;
using Xunit;
using ZalteVo;
using ZalteVo.Audio;
using ZalteVo.Data;
using ZalteVo.Loader;

// The ZalteVo framework services.
public class FrameworkTests : GameTest
{
    /// <summary>
    /// Serializable so DataStorage can write it as JSON and read it back.
    /// </summary>
    [Serializable]
    public class SavedRecord { public int level; public string name; }

    [Fact]
    public void InvokeCoroutineFiresOnceAfterItsDelay()
    {
        int fired = 0;
        CoroutineManager.InvokeCoroutine(() => fired++, 1f);
        // Twenty frames stay short of the 1-second delay, as the zero count shows; after the call
        // fires, forty more frames must not fire it again.
        for (int i = 0; i < 20; i++) FrameLoop.Step();
        Assert.Equal(0, fired);
        RunUntil(() => fired == 1);
        Assert.True(Time.time >= 1f);
        for (int i = 0; i < 40; i++) FrameLoop.Step();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void HttpRequestsSendDataAndHeadersAndReportFailures()
    {
        StartServer();
        string got = null, posted = null, error = null;
        var header = new Dictionary<string, string> { ["X-Game"] = "fish" };
        // The space in "a b" is sent as %20, and each pair ends with "&", giving "q=a%20b&".
        new HTTPRequest(server.BaseUrl + "/echo", (string t) => got = t).Get(new Dictionary<string, string> { ["q"] = "a b" }, header);
        // A null form value is posted as an empty one: "name=gun&empty=".
        new HTTPRequest(server.BaseUrl + "/echo", (string t) => posted = t).Post(new Dictionary<string, string> { ["name"] = "gun", ["empty"] = null }, header);
        // Nothing listens on port 1, so onError must be called; if the success callback ran
        // instead, got would become "wrong" and fail to parse as JSON.
        new HTTPRequest("http://127.0.0.1:1/none", (string t) => got = "wrong") { onError = e => error = e }.Get();
        RunUntil(() => got != null && posted != null && error != null);
        var g = JsonDocument.Parse(got).RootElement;
        var p = JsonDocument.Parse(posted).RootElement;
        Assert.Equal("GET", g.GetProperty("method").GetString());
        Assert.Equal("q=a%20b&", g.GetProperty("query").GetString());
        Assert.Equal("fish", g.GetProperty("headers").GetProperty("X-Game").GetString());
        Assert.Equal("POST", p.GetProperty("method").GetString());
        Assert.Equal("name=gun&empty=", p.GetProperty("body").GetString());
        Assert.Equal("fish", p.GetProperty("headers").GetProperty("X-Game").GetString());
    }

    [Fact]
    public void LoadersGiveBundleAssetsPicturesAndScenes()
    {
        StartServer();
        // Bundle "ui" holds one text asset at Texts/intro.txt.
        server.Content.Bundles["ui"] = new Dictionary<string, BundleAsset> { ["Texts/intro.txt"] = new BundleAsset { text = "hello" } };
        server.Content.Files["/pic.png"] = new byte[] { 0x89, 0x50, 0x4E, 0x47, 13, 10, 26, 10, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32, 8, 6, 0, 0, 0 };
        AssetBundle bundle = null;
        Texture picture = null;
        new HTTPRequest(server.BaseUrl + "/bundles/1/Android/ui", (byte[] b) => bundle = AssetBundle.LoadFromMemory(b)).Get();
        var images = new ImageLoader();
        images.Load(server.BaseUrl + "/pic.png", t => picture = t);
        RunUntil(() => bundle != null && picture != null);
        // The served picture must come back as a 64 by 32 texture.
        Assert.Equal(new[] { 64, 32 }, new[] { picture.width, picture.height });
        Assert.True(images.isDone);

        var assets = new AssetLoader(bundle);
        // Right after an asynchronous load starts, progress is 0 and isDone is false; the callback
        // only runs after frames are stepped.
        Assert.Equal(0f, assets.progress);
        string text = null;
        // The short name "intro" and the full path "Texts/intro.txt" both reach the same asset;
        // the second form is read at once, without a callback.
        assets.Load<TextAsset>("intro", a => text = a.text);
        Assert.False(assets.isDone);
        RunUntil(() => text != null);
        Assert.Equal("hello", text);
        Assert.Equal("hello", assets.Load<TextAsset>("Texts/intro.txt").text);

        var scenes = new SceneLoader();
        bool loaded = false;
        // The callback receives progress and a done flag. The additive load that follows leaves
        // FishHuntSingle as the loaded level.
        scenes.LoadLevel("FishHuntSingle", (progress, done) => loaded = done);
        RunUntil(() => loaded);
        scenes.LoadLevelAdditive("Hud");
        RunUntil(() => scenes.isDone);
        Assert.Equal("FishHuntSingle", Application.loadedLevelName);
    }

    [Fact]
    public void NativeMessagesToZalteVoSystemReachTypedListeners()
    {
        // The handler table is static, so it is cleared here and again at the end.
        MessageDispatcher.messageHandlers.Clear();
        int opened = 0;
        var four = new List<object>();
        Action<int> onOpen = v => opened = v;
        Action<int, string, bool, float> onFour = (a, b, c, d) => four.AddRange(new object[] { a, b, c, d });
        MessageDispatcher.AddListener(NativeMessageNames.OnWebSocketOpen, onOpen);
        // The same delegate is added twice. After one RemoveListener, the broadcast of 5 still
        // reaches it; after the second, no listener remains and broadcasting throws.
        MessageDispatcher.AddListener(NativeMessageNames.OnWebSocketOpen, onOpen);
        MessageDispatcher.AddListener("four", onFour);
        // Registering a listener with a different signature under an existing name throws.
        Assert.Throws<ArgumentException>(() => MessageDispatcher.AddListener<string>("four", s => { }));

        var system = ZalteVoSystem.instance;
        Assert.Same(system.GetComponent<NativeMessageListener>(), NativeMessageListener.instance);
        // The native "__OnWebSocketOpen" message carries the text "3", which reaches the int
        // listener as 3.
        GameObject.Find("ZalteVoSystem").SendMessage("__OnWebSocketOpen", "3");
        Assert.Equal(3, opened);
        MessageDispatcher.Broadcast("four", 1, "x", true, 2f);
        Assert.Equal(new object[] { 1, "x", true, 2f }, four);
        // Broadcasting with argument types that differ from the listener's throws.
        Assert.Throws<ArgumentException>(() => MessageDispatcher.Broadcast<string>("four", "wrong"));

        MessageDispatcher.RemoveListener(NativeMessageNames.OnWebSocketOpen, onOpen);
        MessageDispatcher.Broadcast(NativeMessageNames.OnWebSocketOpen, 5);
        Assert.Equal(5, opened);
        MessageDispatcher.RemoveListener(NativeMessageNames.OnWebSocketOpen, onOpen);
        Assert.Throws<ArgumentException>(() => MessageDispatcher.Broadcast(NativeMessageNames.OnWebSocketOpen, 6));
        MessageDispatcher.messageHandlers.Clear();
    }

    [Fact]
    public void AndroidCallsGoThroughTheBridgeAndSendTheirErrorLog()
    {
        StartServer();
        AndroidJavaObject.calls.Clear();
        // The using block disposes the sender after the call. The recorded calls show the
        // UI-thread hop and the bridge method, and an Error log with the call's prefix must reach
        // the server.
        using (var sender = new AndroidMessageSender("com.game.Bridge")) sender.CallStatic("openSocket", 1);
        Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.runOnUiThread", AndroidJavaObject.calls);
        Assert.Contains("com.game.Bridge.openSocket", AndroidJavaObject.calls);
        RunUntil(() => server.State.Logs.Exists(l => l.data.StartsWith("call android native : openSocket===") && l.type == "Error"));
    }

    [Fact]
    public void DataStorageKeepsJsonByKeyOrTypeAndDataCacheByCategory()
    {
        // Saved without a key, the record is stored by its type, so Exist and Load<T>() find it.
        // An unknown key loads null.
        DataStorage.Save(new SavedRecord { level = 3, name = "reef" });
        DataStorage.Save("slot2", new SavedRecord { level = 9 });
        Assert.True(DataStorage.Exist<SavedRecord>());
        Assert.Equal("reef", DataStorage.Load<SavedRecord>().name);
        Assert.Equal(9, DataStorage.Load<SavedRecord>("slot2").level);
        Assert.Null(DataStorage.Load<SavedRecord>("none"));
        var kept = new SavedRecord { level = 1, name = "old" };
        // LoadOverwrite copies the stored values onto an existing object, so level 1 becomes 3.
        DataStorage.LoadOverwrite(kept);
        Assert.Equal(3, kept.level);

        // A category value and a keyed value coexist under "player". Get with a default returns 7
        // for a missing key, and after Clear the category reads as int's default, 0.
        DataCache.Set("player", 5);
        DataCache.Set("player", "gun", "laser");
        Assert.Equal(5, DataCache.Get<int>("player"));
        Assert.Equal("laser", DataCache.Get<string>("player", "gun"));
        Assert.Equal(7, DataCache.Get("player", "none", 7));
        DataCache.Clear("player");
        Assert.Equal(0, DataCache.Get<int>("player"));
    }

    [Fact]
    public void SoundSystemPlaysSongsAndDelayedEffectsWithTheirVolumeAndMute()
    {
        var sound = new GameObject("Sound").AddComponent<SoundSystem>();
        sound.songs = new List<AudioClip> { new AudioClip { name = "menu" } };
        sound.sfxClips = new List<AudioClip>();
        // Volume and mute set after the song starts still apply to the playing source.
        sound.PlaySong("menu");
        sound.volumnSong = 0.5f;
        sound.muteSong = true;
        var song = sound.GetComponent<AudioSource>();
        Assert.True(song.isPlaying && song.mute && song.volume == 0.5f);
        Assert.NotNull(sound.GetComponent<AudioListener>());

        sound.volumnSFX = 0.3f;
        sound.muteSFX = true;
        var effect = new GameObject("Coin").AddComponent<SoundEffect>();
        effect.clip = new AudioClip { name = "coin", length = 0.2f };
        effect.delay = 0.5f;
        // Twelve frames are too few for the 0.5 s delay, so no SFX_coin child exists yet.
        for (int i = 0; i < 12; i++) FrameLoop.Step();
        Assert.Null(sound.transform.Find("SFX_coin"));
        RunUntil(() => sound.transform.Find("SFX_coin") != null);
        var played = sound.transform.Find("SFX_coin").GetComponent<AudioSource>();
        // The effect takes the system's SFX volume and mute, and unmuting later reaches a source
        // that is already playing.
        Assert.True(played.isPlaying && played.mute && played.volume == 0.3f);
        sound.muteSFX = false;
        Assert.False(played.mute);
        for (int i = 0; i < 30; i++) FrameLoop.Step();
        sound.PlaySFX("coin");
        sound.PlaySFX("coin");
        // After two more PlaySFX calls, the system is expected to hold exactly two children.
        Assert.Equal(2, sound.transform.childCount);
    }

    [Fact]
    public void ScreenHelpersLetterboxCamerasKeepAspectRotateAndSizeColliders()
    {
        // The screen starts at 1500 by 1000, a 3:2 shape; finally puts back 1280 by 720 and
        // landscape for the other tests.
        Screen.width = 1500; Screen.height = 1000;
        try
        {
            var aspect = new GameObject("Aspect").AddComponent<AspectRatioSystem>();
            aspect.refreshOnScreenChange = true;
            aspect.excludeCameras = new List<string> { "UICamera" };
            var main = new GameObject("Main").AddComponent<Camera>();
            var ui = new GameObject("UICamera").AddComponent<Camera>();
            var keep = ui.gameObject.AddComponent<UIKeepAspectRatio>();
            keep.width = 16; keep.height = 9;
            new GameObject("Screen").AddComponent<ScreenController>();
            var item = new GameObject("Item").AddComponent<TextLabelItemController>();
            item.label = new GameObject("Text").AddComponent<UILabel>();
            item.labelCollider = item.gameObject.AddComponent<BoxCollider>();
            item.label.height = 60;
            FrameLoop.Step();
            Assert.Equal(new Vector3(0, -50, 0), item.labelCollider.center);
            Assert.Equal(100, item.labelCollider.size.y);
            item.label.height = 160;
            Screen.width = 2000;
            FrameLoop.Step();
            // At 2000 by 1000, the main camera is pillarboxed: 0.75 × 2000 = 1500 by 1000 keeps
            // 3:2 centred at x = 0.125. The excluded UICamera keeps the full rect, with its 16:9
            // aspect from UIKeepAspectRatio.
            Assert.Equal(new Rect(0.125f, 0, 0.75f, 1), main.rect);
            Assert.Equal(new Rect(0, 0, 1, 1), ui.rect);
            Assert.Equal(16f / 9f, ui.aspect);
            Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
            Assert.Equal(160, item.labelCollider.size.y);
            Screen.width = 1000;
            FrameLoop.Step();
            // At 1000 by 1000, the shape is kept by letterboxing: 1000 by 2/3 × 1000 is still 3:2,
            // centred with 1/6 above and below.
            Assert.Equal(2f / 3f, main.rect.height, 4);
            Assert.Equal(1f / 6f, main.rect.y, 4);
        }
        finally { Screen.width = 1280; Screen.height = 720; Screen.orientation = ScreenOrientation.LandscapeLeft; }
    }
}
