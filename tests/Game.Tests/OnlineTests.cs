/*
 * Exercises online play end to end against the test server's room side. The lobby joins a zone
 * through the room client while a second FHRoomClient plays the rival, and the tests wait on both
 * UI state and the server's seating tables. Waits step frames with short real sleeps so socket
 * replies can arrive, and reads of server tables take the server state lock. Lobby builds the
 * TablesRoom objects, OnlineScene extends that into a two-player match with its result panel, and
 * EndRound sends both final scores to trigger the results. The file also holds ControlTests for
 * the slider and bet button controls.
 */
using System;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using ServerStandIn;
using SocketIOClient.Messages;
using UnityEngine;
using Xunit;

// The online rooms through the room client and the room server stand-in.
public class OnlineTests : GameTest
{
    /// <summary>
    /// Signed-in account of the local player. Gold and trophies are read back from it to see what
    /// the server recorded.
    /// </summary>
    Account me;
    GuiManager gui;
    BFUIWaitingRoom dialog;
    /// <summary>
    /// Second room connection, made by OtherJoins. EndRound sends the rival's score through it.
    /// </summary>
    FHRoomClient other;

    // Frames with a little real time each, so the socket replies arrive.
    static void Wait(Func<bool> done) { RunUntil(() => { Thread.Sleep(2); return done(); }); }

    /// <summary>
    /// Sends through FHNetworkManager's main client, the same path the game uses for the local
    /// player.
    /// </summary>
    static void Send(IMessage m) { FHNetworkManager.SendMessageToServer(m); }

    public OnlineTests()
    {
        // Any client left connected by an earlier test is closed before the server starts. Account
        // and Profile then get the same 5 trophies and the same gold, so results can be compared
        // on both sides.
        FHNetworkManager.client.MakeDisconnect();
        StartServer();
        me = SignIn("Me");
        me.trophy = Profile.trophy = 5;
        Profile.gold = me.gold;
    }

    public override void Dispose()
    {
        // Closes the shared client so the next test's constructor starts from a closed connection.
        FHNetworkManager.client.MakeDisconnect();
        base.Dispose();
    }

    // The TablesRoom scene: its GuiManager with the waiting room, and the lobby.
    FHTableRoomController Lobby()
    {
        LoadScene("TablesRoom");
        gui = Add<GuiManager>("GuiManager");
        // The waiting room starts inactive. Tests read its activeSelf to see when the lobby opens
        // or closes it.
        dialog = Add<BFUIWaitingRoom>("WaitingRoom", null, false);
        dialog.objPlayers = new[] { Go("P1", dialog), Go("P2", dialog) };
        dialog.btnCancel = Go("Cancel", dialog);
        gui.guiBFWaitingRoom = dialog;
        var lobby = Add<FHTableRoomController>("Lobby");
        // Fill wires the tutorial's fields, and an ArrowController is added to its RoomArrow. The
        // room is placed at (3, 2, 0) so the arrow's position can be checked against it.
        Fill(lobby.tableTutorial = Add<TableTutorialController>("TableTutorial")).RoomArrow.AddComponent<ArrowController>();
        lobby.tutorialRoom = Go("Room", lobby);
        lobby.tutorialRoom.transform.position = new Vector3(3, 2, 0);
        // One frame lets the lobby's start-up run before a test calls JoinZone.
        FrameLoop.Step();
        return lobby;
    }

    // Another player's device joining the zone.
    Account OtherJoins(int zone = 1)
    {
        // Creates a fresh server account named Rival and sends its join on a separate client, so
        // the server sees a second player in the zone.
        var a = server.State.NewAccount();
        a.user_name = "Rival";
        other = new FHRoomClient();
        other.Connect(server.RoomUrl);
        // The JSON is built by hand: the uid is quoted and the zone is inserted as a bare number.
        other.SendGameMessage(new TextMessage("{\"type\":1,\"uid\":\"" + a.memberID + "\",\"zoneId\":" + zone + "}"));
        return a;
    }

    /// <summary>
    /// The server's tables are read under its state lock. The result is true if any table holds a
    /// player with this uid.
    /// </summary>
    bool Seated(string uid) { lock (server.State.Lock) return server.Rooms.Tables.Any(t => t.Players.Any(p => p.Uid == uid)); }

    [Fact]
    public void WaitingRoomFollowsTheTableUntilTheMatchStarts()
    {
        // The table arrow points at the room for a player with a stage played and no trophy.
        Profile.trophy = 0;
        Profile.playStage = 1;
        var lobby = Lobby();
        var arrow = lobby.tableTutorial.RoomArrow;
        FrameLoop.Step();
        Assert.True(arrow.activeSelf);
        Assert.Equal(lobby.tutorialRoom.transform.position, arrow.transform.position);
        // Raising trophies to 5 hides the arrow on the next frame.
        Profile.trophy = 5;
        FrameLoop.Step();
        Assert.False(arrow.activeSelf);
        lobby.JoinZone(1);
        // joinPlayers reaches 1 once the seat is confirmed. With one player, only the first slot
        // and the cancel button show.
        Wait(() => lobby.joinPlayers == 1);
        Assert.True(dialog.gameObject.activeSelf);
        Assert.True(dialog.objPlayers[0].activeSelf);
        Assert.False(dialog.objPlayers[1].activeSelf);
        Assert.True(dialog.btnCancel.activeSelf);

        var rival = OtherJoins();
        // The second player fills the table, so the lobby hides cancel and then the dialog as the
        // match starts.
        Wait(() => lobby.isStarted);
        Assert.Equal(2, lobby.joinPlayers);
        Assert.True(dialog.objPlayers.All(p => p.activeSelf));
        Assert.False(dialog.btnCancel.activeSelf);
        Assert.False(dialog.gameObject.activeSelf);
        Assert.True(Seated(me.memberID));
        Wait(() => SceneName == "FishHuntOnline");
        // Seats are ordered by location: the first to join sits at 0 and the rival at 1.
        var seats = FHNetworkManager.client.fhRoomOnlinePlay.users.OrderBy(u => u.location).Select(u => u.name + "@" + u.location);
        Assert.Equal(new[] { "Me@0", "Rival@1" }, seats);
        // Both server-side balances read 900 once the match has begun.
        Assert.Equal(900, me.gold);
        Assert.Equal(900, rival.gold);
    }

    [Fact]
    public void CancelTimeOutAndRefusedJoinCloseTheWaitingRoom()
    {
        var lobby = Lobby();
        lobby.JoinZone(1);
        Wait(() => Seated(me.memberID) && lobby.joinPlayers == 1);
        // Cancelling through OnClose must unseat the player on the server and close the dialog.
        dialog.OnClose();
        Wait(() => !Seated(me.memberID));
        Assert.False(dialog.gameObject.activeSelf);

        lobby.JoinZone(1);
        // The second join is left alone. The time from showing to closing must fall between
        // MATCHING_TIME_OUT and 0.1 s past it. The player is then unseated and stays in
        // TablesRoom.
        float shown = Time.time;
        Wait(() => Seated(me.memberID));
        Wait(() => !dialog.gameObject.activeSelf);
        Assert.InRange(Time.time - shown, FHUtils.MATCHING_TIME_OUT, FHUtils.MATCHING_TIME_OUT + 0.1f);
        Wait(() => !Seated(me.memberID));
        Assert.Equal("TablesRoom", SceneName);

        // With only 50 gold on the server account the join is refused. The dialog opens and closes
        // before the timeout would have closed it.
        me.gold = 50;
        lobby.JoinZone(1);
        shown = Time.time;
        Assert.True(dialog.gameObject.activeSelf);
        Wait(() => !dialog.gameObject.activeSelf);
        Assert.True(Time.time - shown < FHUtils.MATCHING_TIME_OUT);
    }

    // Both players seated by the lobby, then the FishHuntOnline scene with its seats and result panel.
    BFUIOnlineResult OnlineScene(out FHSceneOnlineController scene)
    {
        // Runs the lobby flow up to the match scene, then gives every result-panel field its own
        // child object so the panel can be driven without a prefab.
        var lobby = Lobby();
        lobby.JoinZone(1);
        Wait(() => lobby.joinPlayers == 1);
        OtherJoins();
        Wait(() => SceneName == "FishHuntOnline");
        var tutorial = Add<BattleSceneTutorial>("Tutorial");
        tutorial.RankingArrow = Go("RA"); tutorial.RankingArrowNotGift = Go("RAG"); tutorial.RetryArrow = Go("Retry"); tutorial.BossArrow = Go("Boss");
        new GameObject("Localization").AddComponent<FHLocalization>();
        scene = Add<FHSceneOnlineController>("Scene");
        scene.players = new[] { Add<FHPlayerController>("Seat0"), Add<FHPlayerController>("Seat1") };
        var panel = Add<BFUIOnlineResult>("Result");
        scene.resultPanel = panel;
        panel.sceneOnline = scene;
        panel.resultObj = Go("ResultObj", panel);
        panel.myBarBackGround = Go("MyBar", panel);
        panel.resultBattleLabel = Add<UILabel>("Title", panel);
        panel.starObjects = new[] { Go("S1", panel), Go("S2", panel), Go("S3", panel) };
        // Every star gets an inactive enable child. The result fills stars by switching these on.
        foreach (var s in panel.starObjects) Go("enable", s.transform, false);
        panel.withGiftObject = Go("WithGift", panel);
        panel.withoutGiftObject = Go("WithoutGift", panel);
        panel.boxCountLabel = Add<UILabel>("BoxCount", panel);
        panel.tableGoldTarget = Go("TableGoldTarget", panel);
        var gold = panel.tableGoldController = Add<TableGoldController>("TableGold", panel);
        gold.goldExplosion = Go("Explosion", gold, false);
        gold.goldLabel = Add<UILabel>("Label", gold);
        gold.tweenScale = gold.gameObject.AddComponent<TweenScale>();
        gold.tweenScale.enabled = false;
        panel.resultItemControllers = new[] { "Row1", "Row2" }.Select(n =>
        {
            var row = Add<ResultItemController>(n, panel);
            row.gameObject.AddComponent<UISprite>();
            row.nameLabel = Add<UILabel>("Name", row); row.scoreLabel = Add<UILabel>("Score", row);
            row.tableBonusLabel = Add<UILabel>("Bonus", row); row.trophyLabel = Add<UILabel>("Trophy", row);
            row.localRank = Rank("Local", row); row.globalRank = Rank("Global", row);
            return row;
        }).ToList();
        // The tween named Result scales to one over 0.5 s and calls OnShowResultFinish when done.
        // The panel itself is still hidden after the next frame.
        var ev = panel.gameObject.AddComponent<iTweenEvent>();
        ev.tweenName = "Result"; ev.type = iTweenEvent.TweenType.ScaleTo;
        ev.Values["scale"] = Vector3.one; ev.Values["time"] = 0.5f; ev.Values["oncomplete"] = "OnShowResultFinish";
        FrameLoop.Step();
        Assert.False(panel.gameObject.activeSelf);
        // userMe carries the signed-in member id and seat 1 carries the rival's name, so the scene
        // read the room's user list.
        Assert.Equal(me.memberID, scene.userMe.uid);
        Assert.Equal("Rival", scene.players[1].playerName);
        return panel;
    }

    /// <summary>
    /// Builds a rank block with its state sprite and three labels. Each result row gets a local and
    /// a global one.
    /// </summary>
    static ResultRankingController Rank(string name, Component row)
    {
        var r = Add<ResultRankingController>(name, row);
        r.stateSprite = Add<UISprite>("State", r); r.rankChangeLabel = Add<UILabel>("Change", r);
        r.rankLabel = Add<UILabel>("Rank", r); r.newRankLabel = Add<UILabel>("New", r);
        return r;
    }

    void EndRound(int myScore, int rivalScore)
    {
        // The local score goes through the main client and the rival's through the second client,
        // so the server receives one score per seat.
        Send(new TextMessage("{\"type\":30,\"score\":" + myScore + "}"));
        other.SendGameMessage(new TextMessage("{\"type\":30,\"score\":" + rivalScore + "}"));
    }

    [Fact]
    public void WinnerResultSavesGoldTrophiesRanksAndPostsTheScore()
    {
        // One pending gift makes the result show the with-gift art and a box count of 1. The
        // Facebook token with publish_actions lets the score post go out.
        me.gifts.Add(new Gift { id = 1 });
        SavedSettings.instance.loginType = LoginType.Facebook;
        FB.TestAccessToken = new AccessToken { UserId = "fb1", Permissions = new[] { "publish_actions" } };
        ZalteVo.Facebook.FBLogin.PromptForLogin(() => { });
        var panel = OnlineScene(out var scene);
        EndRound(900, 300);
        Wait(() => panel.gameObject.activeSelf);
        // The first gift click comes while the result is still animating and leaves isShowGift
        // false. The second click, after the results are filled, sets it.
        panel.OnGiftBoxClick();
        Assert.False(FHSystem.instance.isShowGift);

        var rows = panel.resultItemControllers;
        // Waits until each animated part has settled: the box count, the first star, the table
        // gold hidden again and the rival's bonus label filled.
        Wait(() => panel.boxCountLabel.text == "1" && panel.starObjects[0].transform.Find("enable").gameObject.activeSelf
            && !panel.tableGoldController.gameObject.activeSelf && rows[1].tableBonusLabel.text != "");
        // Gold 1100 is the 900 held after the start plus the +200 table bonus. Trophies 15 are the
        // starting 5 plus the 10 shown for the win.
        Assert.Equal(1100, Profile.gold);
        Assert.Equal(me.gold, Profile.gold);
        Assert.Equal(15, Profile.trophy);
        Assert.True(SavedSettings.instance.finishOnlineTutorial);
        // The winner's row comes first. Each row reads name, trophies won, score and bonus, and
        // the loser's bonus shows as +00.
        Assert.Equal(new[] { "Me 10 900 +200", "Rival 1 300 +00" }, rows.Select(r => r.nameLabel.text + " " + r.trophyLabel.text + " " + r.scoreLabel.text + " " + r.tableBonusLabel.text));
        Assert.Equal("+0", panel.tableGoldController.goldLabel.text);
        Assert.Equal(Text(3092), panel.resultBattleLabel.text);
        Assert.False(panel.starObjects[1].transform.Find("enable").gameObject.activeSelf);
        Assert.True(panel.withGiftObject.activeSelf);
        Assert.Equal("FB_ui_result_onebar", rows[0].GetComponent<UISprite>().spriteName);
        Assert.Equal("(1)", rows[0].localRank.rankLabel.text);
        Assert.True(rows[0].localRank.newRankLabel.gameObject.activeSelf);
        Assert.Equal(1, Profile.ranking);
        Assert.Equal(1, Profile.global_ranking);
        // The player's bar background is re-parented under the row holding the local player, which
        // here is the first.
        Assert.Same(rows[0].transform, panel.myBarBackGround.transform.parent);
        // The score posted to Facebook is the new trophy total, 15.
        Assert.Contains(FB.Posts, p => p.Key == "/me/scores" && p.Value["score"] == "15");

        panel.OnGiftBoxClick();
        Assert.True(FHSystem.instance.isShowGift);
        Wait(() => SceneName == "MainMenu");
        // On the way back to the menu, the server must have received the bare type 23 message.
        Assert.Contains(server.Rooms.Received, t => t == "{\"type\":23}");
    }

    [Fact]
    public void LoserResultRetryJoinsTheZoneAgain()
    {
        // A starting local rank of 3 lets the loser's new rank (2) show a change of 1.
        Profile.ranking = 3;
        var panel = OnlineScene(out var scene);
        EndRound(100, 800);
        Wait(() => panel.starObjects[0].transform.Find("enable").gameObject.activeSelf && panel.resultItemControllers[1].localRank.rankLabel.text != "");
        var mine = panel.resultItemControllers[1];
        Assert.Equal("Me", mine.nameLabel.text);
        Assert.Equal(Text(3089), panel.resultBattleLabel.text);
        // The loser gains 1 trophy, so 5 becomes 6, and nothing is posted to Facebook.
        Assert.Equal(6, Profile.trophy);
        Assert.Equal("(2)", mine.localRank.rankLabel.text);
        Assert.Equal("1", mine.localRank.rankChangeLabel.text);
        Assert.Equal("FB_ui_result_red", mine.localRank.stateSprite.spriteName);
        Assert.Empty(FB.Posts);

        // Retry returns to TablesRoom, and the rebuilt lobby joins the zone again without the test
        // calling JoinZone.
        panel.OnRetry();
        Wait(() => SceneName == "TablesRoom");
        var lobby = Lobby();
        Wait(() => lobby.joinPlayers == 1 && Seated(me.memberID));
        Assert.True(dialog.gameObject.activeSelf);
    }

    [Fact]
    public void InGamePresentIsClaimedFromTheRoomServer()
    {
        // The present is queued on the server for this member. Claiming it adds its 500 gold, for
        // 1500, and empties the queue.
        server.Rooms.Presents.Add(new Present { id = 7, toUid = me.memberID, name = "Gift", gold = 500 });
        FHNetworkManager.ConnectRoomServer();
        var item = Add<MessageGameItem>("Message");
        item.nameItem = Add<UILabel>("Name", item);
        item.amount = Add<UILabel>("Amount", item);
        item.Init(new GameMessageModel { id = 7, name = "Gift", gold = 500 });
        Assert.Equal("Gift 500", item.nameItem.text + " " + item.amount.text);
        item.OnRecive();
        Wait(() => me.gold == 1500);
        Assert.Empty(server.Rooms.Presents);
    }

    [Fact]
    public void RoomClientRequestsHandlersAndDisconnect()
    {
        var client = new FHRoomClient();
        bool closed = false;
        client.OnDisconnected += () => closed = true;
        client.Connect(server.RoomUrl);
        Response_BF_GetZones reply = null;
        // SendRequest is given the response type, so the callback receives the reply already
        // parsed as Response_BF_GetZones.
        client.SendRequest(new Request_BF_GetZones(me.memberID), typeof(Response_BF_GetZones), r => reply = (Response_BF_GetZones)r);
        Wait(() => reply != null);
        Assert.Equal(new[] { "Beginner 2", "Expert 2", "Master 4" }, reply.zones.Select(z => z.name + " " + z.maxPlayers));

        int once = 0, every = 0;
        // The handler registered with true fires once, and the other fires for each reply. Two
        // joins therefore give once = 1 and every = 2.
        client.RegisterHandlerWithCallback(MessagesFromServer.SubscribeResult, null, o => once++, true);
        client.RegisterHandlerWithCallback(MessagesFromServer.SubscribeResult, null, o => every++);
        var join = "{\"type\":1,\"uid\":\"" + me.memberID + "\",\"zoneId\":1}";
        client.SendGameMessage(new TextMessage(join));
        client.SendGameMessage(new TextMessage(join));
        Wait(() => every == 2);
        Assert.Equal(1, once);
        Assert.True(client.IsConnected);

        // Closing all rooms on the server must raise OnDisconnected and clear IsConnected.
        server.Rooms.CloseAll();
        Wait(() => closed);
        Assert.False(client.IsConnected);
    }

    [Fact]
    public void SocketFramesParse()
    {
        // A frame holds type, ack id, endpoint and data separated by colons. Only those separators
        // split fields, so the colon inside the JSON stays in the data.
        var m = TextMessage.Deserialize("3:5:/room:{\"a\":\"b:c\"}");
        Assert.Equal(5, m.AckId);
        Assert.Equal("/room", m.Endpoint);
        Assert.Equal("{\"a\":\"b:c\"}", m.MessageText);
        // With an empty ack id and no data, AckId is null and MessageText is the whole raw frame.
        // A noop frame carries no text even when data follows it.
        Assert.Null(TextMessage.Deserialize("3::").AckId);
        Assert.Equal("3::", TextMessage.Deserialize("3::").MessageText);
        var noop = NoopMessage.Deserialize("8::x");
        Assert.Equal(SocketIOMessageTypes.Noop, noop.MessageType);
        Assert.Null(noop.MessageText);
    }
}

/// <summary>
/// Tests controls that need no server, driven frame by frame.
/// </summary>
public class ControlTests : GameTest
{
    [Fact]
    public void SlidersCountUpOverTimeShakeAndFinishOnce()
    {
        // SetValue from 2 to 8 animates the label. After five frames the count is somewhere in
        // between, the background shakes with a looping iTween, and OnFinishAction fires when 8/10
        // is reached, which is slider value 0.8.
        var s = Slider<SliderController>();
        s.InitValue(2, 10);
        Assert.Equal("2/10", s.countLabel.text);
        int finished = 0;
        s.OnFinishAction = () => finished++;
        s.SetValue(8);
        for (int i = 0; i < 5; i++) FrameLoop.Step();
        int mid = int.Parse(s.countLabel.text.Split('/')[0]);
        Assert.InRange(mid, 3, 7);
        Assert.Equal(iTween.LoopType.loop, s.backgroundObject.GetComponent<iTween>().loopType);
        RunUntil(() => finished == 1);
        Assert.Equal("8/10", s.countLabel.text);
        Assert.Equal(0.8f, s.slider.value, 3);
        // After the shake tween removes itself, forty more frames check that the finish action
        // does not fire again.
        RunUntil(() => s.backgroundObject.GetComponent<iTween>() == null);
        for (int i = 0; i < 40; i++) FrameLoop.Step();
        Assert.Equal(1, finished);

        // The gold slider shows a plain number with no maximum, here counting from 100 to 104.
        var gold = Slider<GoldSliderController>();
        gold.InitValue(100);
        gold.SetValue(104);
        RunUntil(() => gold.countLabel.text == "104");
    }

    [Fact]
    public void BetButtonReportsPressAndRelease()
    {
        var b = new GameObject("Bet").AddComponent<BetControlButton>();
        var got = new System.Collections.Generic.List<bool>();
        b.OnLongPress = got.Add;
        // OnPress true and then false reach OnLongPress in that order, as press and release.
        b.gameObject.SendMessage("OnPress", true);
        b.gameObject.SendMessage("OnPress", false);
        Assert.Equal(new[] { true, false }, got);
    }
}
