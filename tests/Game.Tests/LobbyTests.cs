/*
 * Builds main-menu and lobby objects by hand and checks the tutorial arrows, the gift and ranking
 * popups, the single-player stage board and its paging, the stage popups, and the checks before a
 * mission starts. Profile fields are set first and components added after; one FrameLoop.Step runs
 * them before the asserts. Board builds the Scene/Enable/levelback/level hierarchy that
 * BFSingleScenePanel and the helpers On and Stage find by path, so the names must match on both
 * sides. Clicks go through Click and Button from MainMenuTest.
 */
using FH.MessageBox;
using UnityEngine;
using Xunit;

public class LobbyTests : MainMenuTest
{
    static GameObject Arrow() { return new GameObject("Arrow"); }

    static MainMenuTutorialController MainTutorial()
    {
        var c = new GameObject("MainTutorial").AddComponent<MainMenuTutorialController>();
        // Each arrow is a bare object, so its active flag is all a test reads.
        c.singleArrow = Arrow(); c.battleArrow = Arrow(); c.gunArrow = Arrow(); c.settingArrow = Arrow();
        return c;
    }

    static LobbyTutorialController LobbyTutorial()
    {
        var c = new GameObject("LobbyTutorial").AddComponent<LobbyTutorialController>();
        c.missionArrow = Arrow(); c.backArrow = Arrow();
        return c;
    }

    [Fact]
    public void TutorialArrowsFollowTheProfile()
    {
        // With stage 1, trophy 1 and one gun, only the gun arrow shows after a frame and
        // tutorialGun is set.
        Profile.playStage = Profile.trophy = 1;
        Profile.gold = 6000;
        Profile.gunDicts[1] = new GunData(1, 4);
        Profile.currentGunID = 1;
        var main = MainTutorial();
        FrameLoop.Step();
        Assert.False(main.singleArrow.activeSelf || main.battleArrow.activeSelf || main.settingArrow.activeSelf);
        Assert.True(Profile.tutorialGun && main.gunArrow.activeSelf);
        // A second gun in gunDicts marks the gun tutorial finished, so a new controller points at
        // settings instead.
        Profile.gunDicts[2] = new GunData(2, 1);
        main = MainTutorial();
        FrameLoop.Step();
        Assert.True(Profile.finishTutorialGun && main.settingArrow.activeSelf && !main.gunArrow.activeSelf);

        // In the lobby with stage 3 and no trophy, only the back arrow shows.
        Profile.playStage = 3;
        Profile.trophy = 0;
        var lobby = LobbyTutorial();
        FrameLoop.Step();
        Assert.True(!lobby.missionArrow.activeSelf && lobby.backArrow.activeSelf);
    }

    [Fact]
    public void LobbyOpensTheGiftBoxOrRankingTheOnlineResultAskedFor()
    {
        foreach (bool ranking in new[] { false, true })
        {
            // Each pass gets a fresh GUI that is destroyed at the end, so the second pass sees
            // only its own popup.
            var gui = Gui();
            FHSystem.instance.isShowGift = !ranking;
            FHSystem.instance.isShowRanking = ranking;
            LobbyTutorial();
            FrameLoop.Step();
            Assert.Equal(!ranking, gui.guiBFBox.gameObject.activeSelf);
            Assert.Equal(ranking, gui.guiBFRanking.gameObject.activeSelf);
            // Both flags are cleared once the lobby has acted on them.
            Assert.False(FHSystem.instance.isShowGift || FHSystem.instance.isShowRanking);
            Object.DestroyImmediate(gui.gameObject);
        }
    }

    // The single lobby's board: Scene1..10 under the scroll view, each with levelback/level1..10.
    static BFSingleScenePanel Board()
    {
        var view = new GameObject("Board");
        view.AddComponent<UIPanel>();
        view.AddComponent<UIScrollView>();
        var pages = view.AddComponent<PageController>();
        // Sets three maps per page.
        Set(pages, "showCount", 3);
        pages.leftArrow = Label<UISprite>().gameObject;
        pages.rightArrow = Label<UISprite>().gameObject;
        for (int map = 1; map <= 10; map++)
        {
            var scene = Go("Scene" + map, view.transform);
            var enable = Go("Enable", scene.transform);
            Go("Disable", scene.transform);
            Go("stageLabel", scene.transform);
            var back = Go("levelback", enable.transform);
            for (int stage = 1; stage <= 10; stage++)
            {
                var level = Go("level" + stage, back.transform);
                Go("hover", level.transform).SetActive(false);
                // The disable and enable node names carry the map number, the same way Stage's
                // path is built.
                Go("levelDisable" + map, level.transform);
                var button = Go("levelEnable" + map, level.transform);
                button.AddComponent<UILabel>();
                var start = button.AddComponent<BFSingleMissionLevelEnable>();
                // Clicking a stage button calls OnStartMission on that button's own
                // BFSingleMissionLevelEnable.
                button.AddComponent<UIButton>().onClick.Add(new EventDelegate(start, "OnStartMission"));
                Go("star", button.transform);
            }
        }
        var panel = view.AddComponent<BFSingleScenePanel>();
        panel.container = view.transform;
        return panel;
    }

    /// <summary>
    /// Find returns null for a wrong path, so a misnamed node throws here rather than reading as
    /// false.
    /// </summary>
    static bool On(BFSingleScenePanel board, string path) { return board.container.Find(path).gameObject.activeSelf; }

    static Transform Stage(BFSingleScenePanel board, int map, int stage)
    {
        return board.container.Find("Scene" + map + "/Enable/levelback/level" + stage + "/levelEnable" + map);
    }

    [Fact]
    public void StageBoardUnlocksUpToTheProfileStageAndPages()
    {
        // Level 45 is map 5, stage 5 at ten stages a map. Map 5 is enabled, map 6 disabled, and
        // map 4's levelback hidden. Stage 5 is hovered, pulses and has no star. Stage 6 shows its
        // disabled node. Map 2, stage 3 is labelled 13 = (2-1) x 10 + 3.
        Profile.stageLevel = 45;
        var board = Board();
        var pages = board.GetComponent<PageController>();
        FrameLoop.Step();
        Assert.True(On(board, "Scene5/Enable") && On(board, "Scene6/Disable") && On(board, "Scene5/Enable/levelback/level5/hover"));
        Assert.False(On(board, "Scene6/Enable") || On(board, "Scene4/Enable/levelback") || On(board, "Scene5/Enable/levelback/level5/levelEnable5/star"));
        Assert.True(On(board, "Scene5/Enable/levelback/level6/levelDisable5") && !Stage(board, 5, 6).gameObject.activeSelf);
        Assert.Equal("13", Stage(board, 2, 3).GetComponent<UILabel>().text);
        Assert.Equal(UITweener.Style.PingPong, Stage(board, 5, 5).parent.GetComponent<TweenColor>().style);

        // Map 5 is on the second page of three maps; a drag to the left turns to the third.
        Assert.Equal(-300f, board.transform.localPosition.x);
        Assert.True(pages.leftArrow.activeSelf && pages.rightArrow.activeSelf);
        board.GetComponent<UIScrollView>().MoveRelative(new Vector3(-60, 0, 0));
        board.GetComponent<UIScrollView>().Press(false);
        // A 60-unit drag, then release, snaps one page of 300 units further.
        Assert.Equal(-600f, board.transform.localPosition.x);
        Click(Button(pages, "OnRightClick"));
        // Ten maps at three a page give four pages, so -900 is the last page and the right arrow
        // hides.
        Assert.Equal(-900f, board.transform.localPosition.x);
        Assert.False(pages.rightArrow.activeSelf);
    }

    [Fact]
    public void StagePopupsOpenOneAtATime()
    {
        var buttons = new BFSingleMissionButton[2];
        for (int i = 0; i < 2; i++)
        {
            buttons[i] = new GameObject("Stage" + i).AddComponent<BFSingleMissionButton>();
            buttons[i].objOpenLevel = new GameObject("Popup" + i);
            buttons[i].objOpenLevel.SetActive(false);
            // Each popup grows from zero over 0.2 s and reports the finish back to its button.
            var tween = buttons[i].objOpenLevel.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.duration = 0.2f;
            tween.onFinished.Add(new EventDelegate(buttons[i], "OpenActionFinished"));
        }
        FrameLoop.Step();
        Click(Button(buttons[0], "ToggleOpenLevel"));
        RunUntil(() => buttons[0].objOpenLevel.transform.localScale == Vector3.one);
        // Opening the second popup closes the first. Clicking the second again closes it too.
        Click(Button(buttons[1], "ToggleOpenLevel"));
        RunUntil(() => !buttons[0].objOpenLevel.activeSelf);
        Assert.True(buttons[1].objOpenLevel.activeSelf);
        Click(Button(buttons[1], "ToggleOpenLevel"));
        RunUntil(() => !buttons[1].objOpenLevel.activeSelf);
    }

    [Fact]
    public void StartMissionNeedsHeartsAndTheTicketGold()
    {
        var gui = Gui();
        // Level 15 unlocks map 2, stage 3, which is mission 13.
        Profile.stageLevel = 15;
        var board = Board();
        FrameLoop.Step();
        var stage = Stage(board, 2, 3).GetComponent<UIButton>();
        // With no hearts, the dialog's OK opens the shop on heart packs.
        Profile.heart = 0;
        Click(stage);
        Assert.Equal(Text(3076), GUIMessageDialog.content);
        GUIMessageDialog.Close(DialogResult.Ok);
        Assert.Equal(BFShopContentType.SelectHeartPack, ((ShownDialog)gui.guiBFShopHandler).parameter);

        Profile.heart = 1;
        // With one heart but 100 gold, stage 13 asks for 1300 gold, and OK opens the shop on coin
        // packs.
        Profile.gold = 100;
        Click(stage);
        Assert.Equal("You need 1300 gold to play this stage. Buy more gold?", GUIMessageDialog.content);
        GUIMessageDialog.Close(DialogResult.Ok);
        Assert.Equal(BFShopContentType.SelectCoinPack, ((ShownDialog)gui.guiBFShopHandler).parameter);

        // Exactly 1300 gold is enough, so FishHuntSingle loads with scene index 1 and mission
        // level 13.
        Profile.gold = 1300;
        Click(stage);
        RunUntil(() => SceneName == "FishHuntSingle");
        Assert.Equal(1, FHSystem.instance.sceneIndex);
        Assert.Equal(13, FHSystem.instance.MissionLevel);
    }
}
