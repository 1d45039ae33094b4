/*
 * Covers the reward screens of a signed-in player: the gift box, chest opening, the heart refill
 * timer, the free gem clock and the daily login gift. Each test seeds the server account first and
 * builds the dialog components by hand with Add, Go and Fill. It then calls their click handlers
 * and steps frames until the server's reply has reached both the account and Profile. Box wires a
 * hidden BFUIBox with its grid, arrow and item prefabs, and Rows reads back the items the box
 * placed in its grid.
 */
using System;
using System.Linq;
using ServerStandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class RewardTests : SignedInTest
{
    static BFUIBox Box(GuiManager gui)
    {
        var box = Add<BFUIBox>("Box", null, false);
        gui.guiBFBox = box;
        box.grid = Add<UIGrid>("Grid", box.transform);
        box.arrowController = Add<ArrowController>("Arrow", box.transform, false);
        box.itemPrefab = Fill(Add<BFUIBoxItemController>("Item", null, false)).gameObject;
        box.chestGiftPrefab = Fill(Add<BFUIBoxItemController>("ChestItem", null, false)).gameObject;
        return Fill(box);
    }

    static BFUIBoxItemController[] Rows(BFUIBox box)
    {
        // Rows come back in grid child order, which the tests read as the order of the seeded
        // gifts.
        return box.grid.GetChildList().Select(t => t.GetComponent<BFUIBoxItemController>()).ToArray();
    }

    [Fact]
    public void GiftBoxListsTakesGiftsAndTheBoxIconCountsThem()
    {
        me.gifts.Add(new Gift { id = 1, type = 3, value = 2 });
        me.gifts.Add(new Gift { id = 2, type = 1, value = 5000 });
        var gui = Gui();
        var total = MenuEffects();
        var box = Box(gui);
        GuiManager.ShowPanel(box);
        // Rows appear once the gift list arrives: two rows for the two seeded gifts, each showing
        // the gift's value.
        RunUntil(() => box.grid.transform.childCount == 2);
        var rows = Rows(box);
        Assert.Equal(new[] { "2", "5000" }, rows.Select(r => r.valueLabel.text));
        // The tutorial arrow follows the first row's get button, and only the first row shows its
        // tutorial marker.
        Assert.True(box.arrowController.gameObject.activeSelf);
        Assert.Same(rows[0].getButton, box.arrowController.followObject);
        Assert.Equal(new[] { true, false }, rows.Select(r => r.tutorialObject.activeSelf));
        RunUntil(() => total.countLabel.text == "2");

        // Claiming the first gift raises hearts to 7 on the server and in the profile, finishes
        // the gift tutorial and hides the arrow.
        rows[0].OnGetClick();
        RunUntil(() => box.grid.transform.childCount == 1);
        Assert.Equal(7, me.heart);
        Assert.Equal(7, Profile.heart);
        Assert.True(SavedSettings.instance.finishGiftTutorial);
        Assert.False(box.arrowController.gameObject.activeSelf);

        rows[1].OnGetClick();
        // The second gift opens the mini game with the gift id and value joined by $$, and its row
        // leaves the grid at once.
        Assert.Equal("2$$5000", ((ShownDialog)gui.guiBFMiniGame).parameter);
        Assert.Equal(0, box.grid.transform.childCount);

        box.OnClose();
        Assert.False(box.gameObject.activeSelf);
        // After closing, the menu counter drops to 1. Calling GetGift makes it read 2 again.
        RunUntil(() => total.countLabel.text == "1");
        FHMainMenuManager.Instance.GetGift(Vector3.one);
        RunUntil(() => total.countLabel.text == "2");
    }

    [Fact]
    public void ChestGiftOpensWithGoldFirstThenEachGunCardThenCloses()
    {
        me.gifts.Add(new Gift { id = 1, type = 11 });
        var gui = Gui();
        var box = Box(gui);
        var open = Add<OpenChestDialogController>("OpenChest", null, false);
        gui.guiBFOpenChest = open;
        open.chestAnchor = Go("Anchor").transform;
        // Every field whose name ends in ChestPrefab gets its own chest object, so the dialog has
        // one for whichever kind it picks.
        foreach (var f in typeof(OpenChestDialogController).GetFields())
            if (f.Name.EndsWith("ChestPrefab")) f.SetValue(open, Chest(f.Name).gameObject);
        var card = open.gunCardController = GunCard();
        Add<FHGunManager>("GunManager").gunSpriteManager = Add<SpriteManager>("Sprites");
        GuiManager.ShowPanel(box);
        RunUntil(() => box.grid.transform.childCount == 1);
        Rows(box)[0].OnGetClick();
        // Claiming the chest gift removes its row and shows the dialog with a chest under the
        // anchor. The chest's card count is 1 and its animator has received Show.
        RunUntil(() => open.gameObject.activeSelf);
        Assert.Equal(0, box.grid.transform.childCount);
        var chest = open.chestAnchor.GetComponentInChildren<ChestController>();
        Assert.Equal("1", chest.cardCountLabel.text);
        Assert.True(chest.chestAnim.parameters.ContainsKey("Show"));

        // The first opening gives gold: the card shows +1000 and gold reaches 2000 on both sides.
        chest.AfterOpenChest();
        Assert.Equal("+1000", card.cardNumber.text);
        Assert.Equal(2000, Profile.gold);
        Assert.Equal(2000, me.gold);
        // A click while the card is still showing does not set Open. Only after AfterShowCard does
        // the next click open the chest, dropping its count to 0.
        open.OnOpenChestClick();
        Assert.False(chest.chestAnim.parameters.ContainsKey("Open"));
        card.AfterShowCard();
        open.OnOpenChestClick();
        Assert.Equal("0", chest.cardCountLabel.text);
        chest.AfterOpenChest();
        // The gun card shows x1 with text 9303, and the account now holds one gun with id 7.
        Assert.Equal("x1", card.cardNumber.text);
        Assert.Equal(Text(9303), card.cardName.text);
        Assert.Equal(1, me.guns.Single(g => g.id == 7).count);
        card.AfterShowCard();
        // With no cards left, the click closes the dialog. The chest is gone by the next frame and
        // the gift has been used up.
        open.OnOpenChestClick();
        Assert.False(open.gameObject.activeSelf);
        FrameLoop.Step();
        Assert.True(chest == null);
        Assert.Empty(me.gifts);
    }

    [Fact]
    public void HeartTimerCountsDownRefetchesAtZeroAndStopsWhenFull()
    {
        me.heart = 3;
        // With the refill due in 2 s at 3 hearts, the timer shows 00:01 or 00:02.
        me.heartRefillAt = DateTime.UtcNow.AddSeconds(2);
        Gui();
        var timer = Fill(Add<BFUITime>("HeartTimer"));
        RunUntil(() => timer.heartLabel.text == "3");
        Assert.Equal(3, Profile.heart);
        Assert.Matches("^00:0[12]$", timer.timeLabel.text);
        Assert.InRange(Profile.GetRemainHeartTime(), 0.5f, 2f);

        // Moving the refill time to now makes the next fetch return 4 hearts and restart the clock
        // near ten minutes.
        me.heartRefillAt = DateTime.UtcNow;
        RunUntil(() => timer.heartLabel.text == "4");
        Assert.Matches("^(09:5\\d|10:00)$", timer.timeLabel.text);
        // With 5 hearts in the profile, the timer reads 00:00.
        Profile.heart = 5;
        FrameLoop.Step();
        Assert.Equal(("00:00", "5"), (timer.timeLabel.text, timer.heartLabel.text));
        // A wrong sig makes the new timer's fetch fail, which shows text 1037 with status 401.
        Profile.sig = "stale";
        Fill(Add<BFUITime>("OtherTimer"));
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1037) + " (401)", GUIMessageDialog.content);
    }

    [Fact]
    public void FreeGemResyncsOnARefusalAndGivesTheGemWhenDue()
    {
        Gui();
        var total = MenuEffects();
        var gem = Add<FreeGemController>("FreeGem", null, false);
        gem.messageText = Label();
        gem.messageText.gameObject.AddComponent<TweenPosition>();
        gem.messageText.gameObject.AddComponent<TweenAlpha>();
        gem.messageText.gameObject.SetActive(false);
        gem.clockController = Fill(Add<ClockController>("Clock"));
        gem.onBG = Add<UISpriteAnimation>("Bg");
        gem.onBG.gameObject.AddComponent<UISprite>();
        me.nextGemAt = DateTime.UtcNow.AddSeconds(300);
        Profile.freeBonusTime = 500;
        // The profile values make the client treat the gem as due while the server still has 300 s
        // to go, so the icon lights with the FB_ui_icon_free_0 frames.
        FHSystem.instance.tempOffsetTime = Singleton<TimeManager>.instance.TimeFromLogin - 1000;
        gem.gameObject.SetActive(true);
        FrameLoop.Step();
        FrameLoop.Step();
        Assert.True(gem.onBG.enabled);
        Assert.Equal("FB_ui_icon_free_0", gem.onBG.namePrefix);

        // The server refuses the early claim. The client takes the server's 290–300 s clock, turns
        // the icon off and adds no gift.
        gem.OnGetGemClick();
        RunUntil(() => !gem.onBG.enabled);
        Assert.InRange(gem.clockController.endTime, 290, 300);
        FrameLoop.Step();
        Assert.False(gem.onBG.enabled);
        Assert.False(gem.messageText.gameObject.activeSelf);
        Assert.Empty(me.gifts);
        gem.OnGetGemClick();
        // A click before the gem is due shows the wait text with the remaining time, which starts
        // 0 : 4 : here.
        Assert.StartsWith(Text(3209, "0 : 4 : ").TrimEnd('.'), gem.messageText.text);

        me.nextGemAt = DateTime.MinValue;
        // With the server time passed and one 300 s frame, the icon lights. The claim gives one
        // gift of type 2 and restarts the clock at up to four hours.
        FrameLoop.Step(300f);
        Assert.True(gem.onBG.enabled);
        gem.OnGetGemClick();
        RunUntil(() => gem.messageText.text == Text(3210));
        Assert.Equal(2, me.gifts.Single().type);
        Assert.InRange(gem.clockController.endTime, 4 * 3600 - 10, 4 * 3600);
        RunUntil(() => total.countLabel.text == "1");
    }

    [Fact]
    public void DailyGiftDialogShowsTheLoginRunOfDays()
    {
        // A login run of 2 that ended yesterday makes this login day three, which adds 3000 to the
        // 1000 gold the test expects to start from.
        me.lastLoginDay = DateTime.UtcNow.AddDays(-1);
        me.dailyDay = 2;
        SavedSettings.instance.loginType = LoginType.System;
        FHNetworkManager.IsDailyBonus = false;
        FHNetworkManager.RequestLoginToHttpServer(false);
        RunUntil(() => SceneManager.GetActiveScene().name == "MainMenu");
        Assert.True(FHNetworkManager.IsDailyBonus);
        Assert.Equal(1000 + 3000, me.gold);

        var gui = Gui();
        var dialog = Add<DailyGiftDialogController>("DailyGift", null, false);
        gui.guiDailyGift = dialog;
        for (int i = 0; i < 7; i++)
        {
            var item = Fill(Add<UIDailyGiftItem>("Day" + i, dialog.transform));
            item.gameObject.AddComponent<Animator>();
            Label(item.transform, "DayLabel");
            Label(item.transform, "Label");
            dialog.items.Add(item);
        }
        GuiManager.ShowPanel(gui.guiDailyGift);
        // Days are labelled 1 to 7. Day three, index 2, shows +3000, and day seven pays 7000.
        Assert.Equal(Enumerable.Range(1, 7).Select(d => d.ToString()), dialog.items.Select(i => i.transform.FindChild("DayLabel").GetComponent<UILabel>().text));
        Assert.Equal("+3000", dialog.items[2].transform.FindChild("Label").GetComponent<UILabel>().text);
        Assert.Equal(7000, dialog.items[6].DailyGold);
        // Only today's label is highlighted, days up to today are checked, and days from today on
        // keep their animator running.
        Assert.Equal(new[] { false, false, true, false, false, false, false }, dialog.items.Select(i => i.dayLabelBg.activeSelf));
        Assert.Equal(new[] { true, true, true, false, false, false, false }, dialog.items.Select(i => i.checker.activeSelf));
        Assert.Equal(new[] { false, false, true, true, true, true, true }, dialog.items.Select(i => i.GetComponent<Animator>().enabled));
        dialog.OnCloseClick();
        Assert.False(dialog.gameObject.activeSelf);
    }
}
