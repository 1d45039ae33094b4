using ServerStandIn;
using UnityEngine;
using Xunit;

public class DialogTests : MainMenuTest
{
    [Fact]
    public void MissionDialogListsItsItemsAndLevelUpHidesAfterThreeSeconds()
    {
        var gui = Gui();
        // Created hidden, so the activeSelf check after the click proves that the button showed
        // it.
        var mission = Add<BFUIMission>("Mission", null, false);
        mission.grid = new GameObject("Grid").AddComponent<UIGrid>();
        mission.itemPrefab = new GameObject("MissionItem");
        gui.guiBFMission = mission;
        // The bar's ShowMission button reaches the dialog through gui.guiBFMission, which is why
        // that field is set before the click. The dialog is expected to fill the grid with 10 item
        // children.
        Click(Button(new GameObject("Bar").AddComponent<BFMenuPanelController>(), "ShowMission"));
        Assert.True(mission.gameObject.activeSelf);
        Assert.Equal(10, mission.grid.transform.childCount);
        Click(Button(mission, "OnClose"));
        Assert.False(mission.gameObject.activeSelf);

        var levelUp = Add<BFUILevelup>("LevelUp", null, false);
        levelUp.level = Label<UILabel>();
        gui.guiBFLevelUp = levelUp;
        GuiManager.ShowPanel(gui.guiBFLevelUp, 7);
        Assert.Equal("7", levelUp.level.text);
        // Time.time is read when the panel is shown, so the hide can be bounded to between 3 and
        // 3.1 seconds later; the 0.1 s leaves room for the frame in which the hide lands.
        float shown = Time.time;
        RunUntil(() => !levelUp.gameObject.activeSelf);
        Assert.InRange(Time.time - shown, 3f, 3.1f);
    }

    /// <summary>
    /// Builds the mini-game dialog hidden, with the buttons, labels, six win stars, two frame
    /// effects, countdown fade and result panel the tests reach. It registers the dialog as
    /// gui.guiBFMiniGame so ShowPanel finds it, and gives the collectible manager a coin prefab.
    /// </summary>
    static BFUIMiniGame MiniGame(GuiManager gui)
    {
        var game = Add<BFUIMiniGame>("MiniGame", null, false);
        game.BtnStop = Button(game, "OnStop", "Stop");
        // Index 0 is Big and index 1 is Small; the tests click [0] to bet big.
        game.BtnBigSmall = new[] { Button(game, "OnBig", "Big"), Button(game, "OnSmall", "Small") };
        game.betMoney = Label<UILabel>();
        game.sprRandCard = Label<UISprite>();
        game.objMarkWin = new GameObject("Win");
        game.objMarkLose = new GameObject("Lose");
        game.objWinEffect = new GameObject("WinEffect");
        game.objwinStars = new GameObject[6];
        for (int i = 0; i < 6; i++) game.objwinStars[i] = new GameObject("Star" + i);
        game.objFrameEffects = new[] { new GameObject("Frame0"), new GameObject("Frame1") };
        game.countDownLabel = Label<UILabel>();
        game.countDownLabel.gameObject.AddComponent<FHTextFadeOut>();
        game.objUIResult = new GameObject("Result");
        var result = game.objUIResult.AddComponent<BFUIMiniGameResult>();
        result.resultBar = new GameObject("Bar");
        result.titleLabel = Label<UILabel>();
        result.goldLabel = Label<UILabel>();
        gui.guiBFMiniGame = game;
        FHGuiCollectibleManager.instance.goldPrefab = new GameObject("Coin");
        return game;
    }

    [Fact]
    public void MiniGameWinsOnTheServerCardAndStopCashesOut()
    {
        var account = SignIn();
        var gui = Gui();
        var game = MiniGame(gui);
        // Changed under State.Lock, the same lock the test later holds while clicking.
        lock (server.State.Lock) account.gifts.Add(new Gift { id = 7, type = 1, value = 1000 });
        // With the card fixed at 10, the big bet wins; the countdown test fixes 5 and loses.
        server.State.Card = () => 10;
        long before = account.gold;
        // The parameter is the gift id and its value joined by "$$", here gift 7 worth 1000,
        // matching the gift just added.
        GuiManager.ShowPanel(gui.guiBFMiniGame, "7$$1000");
        Assert.Equal("5", game.countDownLabel.text);
        Assert.Equal(0.8f, gui.blackBorder.GetComponent<UISprite>().alpha);
        lock (server.State.Lock)
        {
            // The server answers after the spin time.
            Click(game.BtnBigSmall[0]);
            // Holding the lock through the click and a 5-second step means the bet's answer can
            // only be handled once the frames have advanced past the spin.
            FrameLoop.Step(5f);
        }
        RunUntil(() => game.objMarkWin.activeSelf);
        // A win doubles the bet: 1000 becomes "2,000", shown with a thousands separator, and only
        // the first star lights.
        Assert.Equal("2,000", game.betMoney.text);
        Assert.True(game.objwinStars[0].activeSelf && !game.objwinStars[1].activeSelf);

        RunUntil(() => game.BtnStop.gameObject.activeSelf);
        Click(game.BtnStop);
        RunUntil(() => game.objUIResult.activeSelf);
        var result = game.objUIResult.GetComponent<BFUIMiniGameResult>();
        Assert.Equal("2,000", result.goldLabel.text);
        Assert.Equal(Text((int)LocalizeIds.MINI_RESULT_SUCCESS), result.titleLabel.text);
        // The 2000 reaches both the server account and the local profile, and the gift is spent.
        Assert.Equal(before + 2000, account.gold);
        Assert.Equal(account.gold, Profile.gold);
        Assert.Empty(account.gifts);
        RunUntil(() => !game.gameObject.activeSelf);

        // The spent gift is played again: the server refuses the bet and the game closes without a result.
        GuiManager.ShowPanel(gui.guiBFMiniGame, "7$$1000");
        Click(game.BtnBigSmall[0]);
        RunUntil(() => !game.gameObject.activeSelf);
        // After the refusal, the result panel stays hidden and the bet label still reads the
        // original 1,000.
        Assert.Equal((false, "1,000"), (game.objUIResult.activeSelf, game.betMoney.text));
    }

    /// <summary>
    /// Nothing is clicked here, so the bet comes from the countdown running out; card 5 loses it.
    /// </summary>
    [Fact]
    public void MiniGameCountdownPicksBigAndALossShowsTheFailure()
    {
        var account = SignIn();
        var gui = Gui();
        var game = MiniGame(gui);
        lock (server.State.Lock) account.gifts.Add(new Gift { id = 8, type = 1, value = 500 });
        server.State.Card = () => 5;
        long before = account.gold;
        GuiManager.ShowPanel(gui.guiBFMiniGame, "8$$500");
        // Each new count is expected to start near full alpha and to fade from the next frame on.
        RunUntil(() => game.countDownLabel.text == "4");
        Assert.InRange(game.countDownLabel.alpha, 0.9f, 1f);
        FrameLoop.Step();
        Assert.True(game.countDownLabel.alpha < 0.99f);
        RunUntil(() => game.objMarkLose.activeSelf);
        var result = game.objUIResult.GetComponent<BFUIMiniGameResult>();
        Assert.True(game.objUIResult.activeSelf);
        Assert.Equal(Text((int)LocalizeIds.MINI_RESULT_FAILURE), result.titleLabel.text);
        // On a loss, the result bar stays hidden and the gold is unchanged, yet the gift is still
        // used up.
        Assert.False(result.resultBar.activeSelf);
        Assert.Equal(before, account.gold);
        Assert.Empty(account.gifts);
        RunUntil(() => !game.gameObject.activeSelf);
    }
}
