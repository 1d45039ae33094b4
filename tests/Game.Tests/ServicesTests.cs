/*
 * Each test builds the few scene objects a service reads, puts private fields in place through Set
 * by field name, and then drives the service through its public calls or the test hooks on
 * platform classes such as FirebaseMessaging, Advertisement, Handheld and
 * LocalNotificationManager. Results are checked both on the UI and on what reached the test
 * server. Statics that outlive a test, such as NGUITools.soundVolume, Advertisement.isInitialized
 * and the scheduled notification list, are reset at the start or end of the tests that touch them.
 */
using System;
using System.Collections.Generic;
using Firebase;
using Firebase.Messaging;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;
using ZalteVo;

// Error log and its dialog, gun statistics, sound switches, notifications, ads, stage banner.
public class ServicesTests : GameTest
{
    [Fact]
    public void ErrorLogsReachTheServerAndTheLogDialogShowsThemByTab()
    {
        StartServer();
        // A fresh id keeps this test's log lines apart from entries other tests leave in the
        // shared server state.
        string id = Guid.NewGuid().ToString("N");
        Log.Instance.WriteLog("net " + id);
        Log.Instance.WriteLog("normal " + id, BFLogType.Normal);
        Log.Instance.WriteLog("boom " + id, BFLogType.Exception);
        Log.Instance.WriteLog("boom " + id, BFLogType.Exception);
        // The exception is sent asynchronously, so the test waits until the server has stored it.
        RunUntil(() => server.State.Logs.Exists(l => l.data == "boom " + id));
        var sent = server.State.Logs.Find(l => l.data == "boom " + id);
        Assert.Equal("Exception", sent.type);
        // The sent time has the form yyyy-MM-dd HH:mm:ss, with no fraction or zone.
        Assert.Matches(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d$", sent.time);
        // Only Exception lines reach the server: no other line ending with this id arrives with a
        // different type.
        Assert.DoesNotContain(server.State.Logs, l => l.data.EndsWith(id) && l.type != "Exception");
        // The message was written twice, yet exactly one line of the local Exception view matches
        // it; each line ends with " : type : Exception === : " followed by the data.
        Assert.Single(Log.Instance.ShowLog(BFLogType.Exception).Split('\n'), s => s.EndsWith(" : type : Exception === : boom " + id));

        var gui = new GameObject("Gui").AddComponent<GuiManager>();
        var dialog = new GameObject("LogDialog").AddComponent<UILogHandler>();
        dialog.messageLog = Add<UILabel>("Message");
        dialog.versionLabel = Add<UILabel>("Version");
        dialog.tabs = new List<LogTabController>();
        // Tab 0 filters Normal lines and tab 1 Exception lines; the assertions below index the
        // tabs in this order.
        foreach (var type in new[] { BFLogType.Normal, BFLogType.Exception })
        {
            var tab = new GameObject(type + "Tab").AddComponent<LogTabController>();
            Set(tab, "logtype", type);
            tab.selectedObject = new GameObject("Selected");
            dialog.tabs.Add(tab);
        }
        gui.guiLogHandler = dialog;
        GuiManager.ShowPanel(dialog);
        // On opening, the dialog selects the Exception tab, colours its text red and shows the
        // build version from ZalteVoSettings.
        Assert.Contains("boom " + id, dialog.messageLog.text);
        Assert.Equal(Color.red, dialog.messageLog.color);
        Assert.Equal("Build version : " + ZalteVoSettings.instance.gameVersion, dialog.versionLabel.text);
        Assert.True(dialog.tabs[1].selectedObject.activeSelf && !dialog.tabs[0].selectedObject.activeSelf);

        // Switching to Normal shows the normal line, drops every exception and colours the text
        // white; selection stays exclusive between tabs.
        dialog.tabs[0].OnTabClick();
        Assert.Contains("normal " + id, dialog.messageLog.text);
        Assert.DoesNotContain("boom", dialog.messageLog.text);
        Assert.Equal(Color.white, dialog.messageLog.color);
        Assert.True(dialog.tabs[0].selectedObject.activeSelf && !dialog.tabs[1].selectedObject.activeSelf);

        // OnClearPrefClick also sends an entry "test send error" of type Error to the server.
        dialog.OnClearPrefClick();
        RunUntil(() => server.State.Logs.Exists(l => l.data == "test send error" && l.type == "Error"));
        dialog.OnClick();
        Assert.False(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void SingleLogCountsSkillsShotsAndFishPerGun()
    {
        var log = new SingleLog(3);
        log.LogUseSkill(UseSkillState.Speed, 2);
        log.LogUseSkill(UseSkillState.Speed, 2);
        log.LogUseSkill(UseSkillState.Lock, 5);
        log.LogShoot(100, 4);
        log.LogShoot(50, 1);
        var fish = new GameObject("Fish").AddComponent<FHFish>();
        fish.configFish = new ConfigFishRecord { id = 7 };
        fish.betMultiplier = 3;
        log.LogGetFish(new List<FHFish> { fish, fish });
        // Worked totals: gun_use 3 comes from the constructor, gold_use 100 + 50 = 150 from the
        // shots, ruby_use 2 + 2 + 5 = 9 from the skills and exp_got 4 + 1 = 5 from the shots.
        Assert.Equal(new object[] { 3, 150, 9, 5 }, new object[] { log.gun_use, log.gold_use, log.ruby_use, log.exp_got });
        // Skill counts are keyed by the enum's number as a string, so the two Speed uses land
        // under "2" and the one Lock use under "3".
        Assert.Equal(2, log.skill_use["2"]);
        Assert.Equal(1, log.skill_use["3"]);
        Assert.Equal(2, log.fishes_got.Count);
        // The same fish passed twice gives two entries, each with fishID "7" and its bet
        // multiplier 3.
        Assert.True(log.fishes_got.TrueForAll(f => f.fishID == "7" && f.bet == 3));
    }

    [Fact]
    public void OptionSwitchesSaveTheChoiceMuteMusicAndSilenceSounds()
    {
        var profile = Profile;
        profile.music = true;
        profile.sound = false;
        var audio = new GameObject("Audio").AddComponent<FHAudioManager>();
        audio.music = audio.gameObject.AddComponent<AudioSource>();
        audio.sounds = new List<AudioClip> { new AudioClip { name = "coin" } };
        var sw = new GameObject("Switch").AddComponent<BFControlSwitch>();
        // The two music toggles share group 1 and the two sound toggles group 2, so NGUI keeps
        // only one of each pair on.
        UIToggle Toggle(int group) { var t = new GameObject("Toggle").AddComponent<UIToggle>(); t.group = group; return t; }
        sw.musicOn = Toggle(1); sw.musicOff = Toggle(1); sw.soundOn = Toggle(2); sw.soundOff = Toggle(2);
        sw.Init();
        // Init mirrors the profile: music on, sound off.
        Assert.True(sw.musicOn.value && sw.soundOff.value && !sw.soundOn.value);
        audio.PlaySound("coin");
        FrameLoop.Step();
        // With sound off, PlaySound leaves every AudioSource on the manager silent.
        Assert.DoesNotContain(audio.GetComponents<AudioSource>(), s => s.isPlaying);

        sw.OnDisableMusic();
        sw.OnEnableSound();
        Assert.True(audio.music.mute && sw.musicOff.value && !sw.musicOn.value && sw.soundOn.value);
        // Switching sound on sets NGUITools.soundVolume to 1, and both choices are saved to
        // PlayerPrefs as "0" or "1" strings.
        Assert.Equal(1f, NGUITools.soundVolume);
        Assert.Equal(new[] { "0", "1" }, new[] { PlayerPrefs.GetString("music"), PlayerPrefs.GetString("sound") });
        audio.PlaySound("coin");
        FrameLoop.Step();
        Assert.Contains(audio.GetComponents<AudioSource>(), s => s.isPlaying && s.clip.name == "coin");

        sw.OnDisableSound();
        sw.OnEnableMusic();
        Assert.True(!audio.music.mute && !profile.sound && profile.music);
        // Sound off sets the global NGUI volume to 0, which is put back to 1 afterwards because it
        // is static and would carry into other tests.
        Assert.Equal(0f, NGUITools.soundVolume);
        NGUITools.soundVolume = 1f;
    }

    [Fact]
    public void NotificationsRefreshGiftsKeepTheTokenAndScheduleRemindersOnPause()
    {
        StartServer();
        var account = SignIn("Ann");
        account.heart = 3;
        // Three hearts with a refill due in 100 seconds give the pause below a full-heart reminder
        // to schedule.
        account.heartRefillAt = DateTime.UtcNow.AddSeconds(100);
        var profile = Profile;
        FirebaseApp.TestStatus = DependencyStatus.Available;
        // The scheduled list is static, so it is cleared before the test and again at its end.
        LocalNotificationManager.CancelAll();
        LoadScene("MainMenu");
        new GameObject("Localization").AddComponent<FHLocalization>();
        var timer = new GameObject("HeartTimer").AddComponent<BFUITime>();
        timer.timeLabel = Add<UILabel>("Time");
        timer.heartLabel = Add<UILabel>("Hearts");
        var box = new GameObject("Box").AddComponent<BFUIBoxTotal>();
        box.withGiftObject = new GameObject("With");
        box.withoutGiftObject = new GameObject("Without");
        box.countLabel = Add<UILabel>("Count");
        var manager = SingletonMono<BFNotificationManager>.instance;
        // The heart timer and the gift box are loaded from the server asynchronously; both must
        // show their first values before a gift is added.
        RunUntil(() => timer.heartLabel.text == "3" && box.countLabel.text == "0");

        // The lock is taken because the server reads its state on another thread.
        lock (server.State.Lock) account.gifts.Add(new ServerStandIn.Gift { id = 1, type = 1, value = 100 });
        int vibrations = Handheld.vibrateCount;
        // A message tagged "gift" vibrates once and makes the box count re-read from the server,
        // going from 0 to 1.
        FirebaseMessaging.RaiseMessageReceived(new FirebaseMessage { Notification = new FirebaseNotification { Tag = "gift" } });
        Assert.Equal(vibrations + 1, Handheld.vibrateCount);
        RunUntil(() => box.countLabel.text == "1");
        FirebaseMessaging.RaiseTokenReceived("token-1");
        Assert.Equal("token-1", profile.notificationToken);

        // Pausing schedules a daily gift reminder and then a full-heart reminder, in that order.
        FrameLoop.ApplicationPause(true);
        var scheduled = LocalNotificationManager.scheduled;
        Assert.Equal(new[] { BFNotificationType.DailyGift, BFNotificationType.Fullheart }, scheduled.ConvertAll(n => n.type));
        Assert.Equal(Text(1039), scheduled[0].message);
        // One second past the daily reminder's moment falls in the 13 o'clock hour.
        Assert.Equal(13, DateTime.Now.Add(scheduled[0].delay).AddSeconds(1).Hour);
        Assert.Equal(Text(1040), scheduled[1].message);
        // The full-heart reminder is due between 104 and 107.5 seconds from now.
        Assert.InRange(scheduled[1].delay.TotalSeconds, 104, 107.5);
        // Resuming cancels every scheduled reminder.
        FrameLoop.ApplicationPause(false);
        Assert.Empty(LocalNotificationManager.scheduled);

        // With the profile's hearts at 5, the same check schedules a single reminder.
        profile.heart = 5;
        manager.CheckToAddNotification(true);
        Assert.Single(LocalNotificationManager.scheduled);
        LocalNotificationManager.CancelAll();
    }

    [Fact]
    public void AdsInitialiseOnStartAndRewardOnlyAFinishedAd()
    {
        // isInitialized is static and is reset through reflection so that the initialisation done
        // by this manager can be observed.
        typeof(Advertisement).GetProperty("isInitialized").SetValue(null, false);
        var ads = new GameObject("Ads").AddComponent<BFAdsManager>();
        Set(ads, "androidGameID", "1234567");
        // One frame lets the manager's start-up run and initialise Advertisement with the Android
        // game id.
        FrameLoop.Step();
        Assert.True(Advertisement.isInitialized);
        Assert.Equal("1234567", Advertisement.gameId);
        var results = new List<bool>();
        Assert.False(ads.IsAdvertisementReady());
        // Before a result is set, the ad is not ready and showing it reports false.
        ads.ShowUnityAds(results.Add);
        Advertisement.TestAd = ShowResult.Skipped;
        BFAdsController.ShowUnityAds(results.Add);
        // Only a Finished result reports true, both through the instance and through the static
        // BFAdsController.
        Advertisement.TestAd = ShowResult.Finished;
        Assert.True(BFAdsController.IsAdvertisementReady());
        ads.ShowUnityAds(results.Add);
        BFAdsController.ShowUnityAds(results.Add);
        Assert.Equal(new[] { false, false, true, true }, results);

        var item = new GameObject("AdsItem").AddComponent<BFAdsItem>();
        var text = Add<UILabel>("Description");
        Set(item, "descriptionText", text);
        item.Setup(null, new AdsItemInfo());
        // The label follows AdsType: the default gives "Interstitial", RewardVideo gives its name,
        // and Banner gives "Banner Ads".
        Assert.Equal("Interstitial", text.text);
        item.Setup(null, new AdsItemInfo { type = AdsItemInfo.AdsType.RewardVideo });
        Assert.Equal("RewardVideo", text.text);
        item.Setup(null, new AdsItemInfo { type = AdsItemInfo.AdsType.Banner });
        Assert.Equal("Banner Ads", text.text);
    }

    [Fact]
    public void StageBannerShowsTheStageThenTheStartTextThenHides()
    {
        new GameObject("Localization").AddComponent<FHLocalization>();
        var title = new GameObject("StageTitle").AddComponent<BFStageTitle>();
        var label = Add<UILabel>("StageLabel");
        var stage = new GameObject("Stage");
        var animator = stage.AddComponent<Animator>();
        Set(title, "m_StageLabel", label);
        Set(title, "stageObject", stage);
        Set(title, "titleAnimator", animator);
        stage.SetActive(false);
        // StartCoroutine runs the coroutine up to its first yield at once, so the stage is already
        // shown with the label and animator type 1 set.
        title.StartCoroutine(title.ShowMission("Stage 3"));
        Assert.True(stage.activeSelf);
        Assert.Equal(("Stage 3", 1), (label.text, (int)animator.parameters["type"]));
        string start = Text(3202);
        // After about 2.5 s the label changes to text 3202 and the animator type to 2.
        RunUntil(() => label.text == start);
        Assert.InRange(Time.time, 2.5f, 2.6f);
        Assert.Equal(2, animator.parameters["type"]);
        // The banner hides itself at about 5 s.
        RunUntil(() => !stage.activeSelf);
        Assert.InRange(Time.time, 5f, 5.1f);

        title.ShowTitleWithoutEffect("Boss");
        Assert.True(stage.activeSelf);
        // Without the effect the title uses animator type 0 and stays until HideTitle is called.
        Assert.Equal(("Boss", 0), (label.text, (int)animator.parameters["type"]));
        title.HideTitle();
        Assert.False(stage.activeSelf);
    }
}
