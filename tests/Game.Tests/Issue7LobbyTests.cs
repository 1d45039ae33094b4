using FH.MessageBox;
using UnityEngine;
using Xunit;

public class Issue7LobbyTests : Issue7Test
{
    static GameObject Arrow() { return new GameObject("Arrow"); }

    [Fact]
    public void TutorialArrowsFollowTheProfile()
    {
        Profile.playStage = 1;
        Profile.trophy = 1;
        Profile.gold = 6000;
        Profile.gunDicts[1] = new GunData(1, 4);
        Profile.currentGunID = 1;
        var main = new GameObject("MainTutorial").AddComponent<MainMenuTutorialController>();
        main.singleArrow = Arrow(); main.battleArrow = Arrow(); main.gunArrow = Arrow(); main.settingArrow = Arrow();
        FrameLoop.Step();
        Assert.False(main.singleArrow.activeSelf || main.battleArrow.activeSelf || main.settingArrow.activeSelf);
        Assert.True(Profile.tutorialGun && main.gunArrow.activeSelf);
        Profile.gunDicts[2] = new GunData(2, 1);
        main = new GameObject("MainTutorial").AddComponent<MainMenuTutorialController>();
        main.singleArrow = Arrow(); main.battleArrow = Arrow(); main.gunArrow = Arrow(); main.settingArrow = Arrow();
        FrameLoop.Step();
        Assert.True(Profile.finishTutorialGun && main.settingArrow.activeSelf);
        Assert.False(Profile.tutorialGun || main.gunArrow.activeSelf);

        Profile.playStage = 3;
        Profile.trophy = 0;
        var lobby = new GameObject("LobbyTutorial").AddComponent<LobbyTutorialController>();
        lobby.missionArrow = Arrow(); lobby.backArrow = Arrow();
        var table = new GameObject("TableTutorial").AddComponent<TableTutorialController>();
        table.RoomArrow = Arrow();
        table.RoomArrow.AddComponent<ArrowController>();
        table.RoomArrow.SetActive(false);
        var room = new GameObject("Room");
        room.transform.position = new Vector3(3, 2, 0);
        table.SetTutorialRoom(room);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.False(lobby.missionArrow.activeSelf);
        Assert.True(lobby.backArrow.activeSelf && table.RoomArrow.activeSelf);
        Assert.Equal(room.transform.position, table.RoomArrow.transform.position);
    }

    [Fact]
    public void LobbyOpensTheGiftBoxOrRankingTheOnlineResultAskedFor()
    {
        foreach (bool ranking in new[] { false, true })
        {
            var gui = Gui();
            FHSystem.instance.isShowGift = !ranking;
            FHSystem.instance.isShowRanking = ranking;
            var lobby = new GameObject("LobbyTutorial").AddComponent<LobbyTutorialController>();
            lobby.missionArrow = Arrow(); lobby.backArrow = Arrow();
            FrameLoop.Step();
            Assert.Equal(!ranking, gui.guiBFBox.gameObject.activeSelf);
            Assert.Equal(ranking, gui.guiBFRanking.gameObject.activeSelf);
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
        SetPrivate(pages, "showCount", 3);
        pages.leftArrow = Label<UISprite>().gameObject;
        pages.rightArrow = Label<UISprite>().gameObject;
        for (int map = 1; map <= 10; map++)
        {
            var scene = Child(view, "Scene" + map);
            var enable = Child(scene, "Enable");
            Child(scene, "Disable");
            Child(scene, "stageLabel");
            var back = Child(enable, "levelback");
            for (int stage = 1; stage <= 10; stage++)
            {
                var level = Child(back, "level" + stage);
                Child(level, "hover").SetActive(false);
                Child(level, "levelDisable" + map);
                var button = Child(level, "levelEnable" + map);
                button.AddComponent<UILabel>();
                var start = button.AddComponent<BFSingleMissionLevelEnable>();
                button.AddComponent<UIButton>().onClick.Add(new EventDelegate(start, "OnStartMission"));
                Child(button, "star");
            }
        }
        var panel = view.AddComponent<BFSingleScenePanel>();
        panel.container = view.transform;
        return panel;
    }

    static Transform Stage(BFSingleScenePanel board, int map, int stage)
    {
        return board.container.FindChild("Scene" + map).FindChild("Enable").FindChild("levelback").FindChild("level" + stage);
    }

    [Fact]
    public void StageBoardUnlocksUpToTheProfileStageAndPages()
    {
        Profile.stageLevel = 45;
        var board = Board();
        var pages = board.GetComponent<PageController>();
        FrameLoop.Step();
        Assert.True(board.container.FindChild("Scene5").FindChild("Enable").gameObject.activeSelf);
        Assert.True(board.container.FindChild("Scene6").FindChild("Disable").gameObject.activeSelf);
        Assert.False(board.container.FindChild("Scene6").FindChild("Enable").gameObject.activeSelf);
        Assert.False(board.container.FindChild("Scene4").FindChild("Enable").FindChild("levelback").gameObject.activeSelf);
        Assert.Equal("13", Stage(board, 2, 3).FindChild("levelEnable2").GetComponent<UILabel>().text);
        var current = Stage(board, 5, 5);
        Assert.True(current.FindChild("hover").gameObject.activeSelf);
        Assert.False(current.FindChild("levelEnable5").FindChild("star").gameObject.activeSelf);
        Assert.Equal(UITweener.Style.PingPong, current.GetComponent<TweenColor>().style);
        Assert.True(Stage(board, 5, 6).FindChild("levelDisable5").gameObject.activeSelf);
        Assert.False(Stage(board, 5, 6).FindChild("levelEnable5").gameObject.activeSelf);

        // Map 5 is on the second page of three maps; a drag to the left turns to the third.
        Assert.Equal(-300f, board.transform.localPosition.x);
        Assert.True(pages.leftArrow.activeSelf && pages.rightArrow.activeSelf);
        board.GetComponent<UIScrollView>().MoveRelative(new Vector3(-60, 0, 0));
        board.GetComponent<UIScrollView>().Press(false);
        Assert.Equal(-600f, board.transform.localPosition.x);
        Click(Button(pages, "OnRightClick"));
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
            var tween = buttons[i].objOpenLevel.AddComponent<TweenScale>();
            tween.from = Vector3.zero;
            tween.duration = 0.2f;
            tween.onFinished.Add(new EventDelegate(buttons[i], "OpenActionFinished"));
        }
        FrameLoop.Step();
        Click(Button(buttons[0], "ToggleOpenLevel"));
        RunUntil(() => buttons[0].objOpenLevel.transform.localScale == Vector3.one);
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
        Profile.stageLevel = 15;
        var board = Board();
        FrameLoop.Step();
        var stage = Stage(board, 2, 3).FindChild("levelEnable2").GetComponent<UIButton>();
        Profile.heart = 0;
        Click(stage);
        Assert.Equal(FHLocalization.instance.GetString(3076), GUIMessageDialog.content);
        GUIMessageDialog.Close(DialogResult.Ok);
        Assert.True(gui.guiBFShopHandler.gameObject.activeSelf);

        Profile.heart = 1;
        Profile.gold = 100;
        Click(stage);
        Assert.Equal("You need 1300 gold to play this stage. Buy more gold?", GUIMessageDialog.content);
        GUIMessageDialog.Close(DialogResult.Cancel);

        Profile.gold = 1300;
        Click(stage);
        RunUntil(() => SceneName == "FishHuntSingle");
        Assert.Equal(1, FHSystem.instance.sceneIndex);
        Assert.Equal(13, FHSystem.instance.MissionLevel);
    }
}
