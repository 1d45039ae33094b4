using System;
using System.Collections.Generic;
using System.Linq;
using ServerStandIn;
using UnityEngine;
using Xunit;

public class GunPanelTests : MainMenuTest
{
    /// <summary>
    /// A named UILabel child of the given parent.
    /// </summary>
    static UILabel L(Component parent, string name) => Add<UILabel>(name, parent);

    // The inventory dialog with its card prefab, as the scene holds it.
    static GunInventoryController Inventory(GuiManager gui)
    {
        // The gun manager singleton gets a sprite manager before any card or panel is built; the
        // chest test sets it the same way.
        SingletonMono<FHGunManager>.instance.gunSpriteManager = new GameObject("GunSprites").AddComponent<SpriteManager>();
        var inventory = Add<GunInventoryController>("GunInventory", null, false);
        inventory.grid = Add<UIGrid>("Grid", inventory);
        // The card prefab is kept hidden. Its buttons are bound by method name through
        // EventDelegate: the card itself to OnSelectClick, upgrade to OnUpgradeClick and choose to
        // OnChooseClick.
        var item = Add<GunItemController>("GunCard", null, false);
        item.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnSelectClick"));
        item.backgroundSprite = Add<UISprite>("Bg", item);
        item.nameLabel = L(item, "Name").gameObject.AddComponent<FHUILabelStringID>();
        item.levelLabel = L(item, "Level");
        item.gunTypeLabel = L(item, "Type");
        item.gunRateLabel = L(item, "Rate");
        item.powerRateLabel = L(item, "Power");
        item.betbonusLabel = L(item, "Bet");
        item.maxhitLabel = L(item, "MaxHit");
        item.expireTimeClock = Add<ClockController>("Clock", item);
        item.expireTimeClock.timeLabel = L(item, "ClockLabel");
        item.icon = Add<UITexture>("Icon", item);
        item.gunsliderController = Slider<GunSliderController>(item);
        item.upgradePanel = Go("UpgradePanel", item);
        // Parented under the upgrade panel, so hiding the panel also hides the button.
        item.upgradeButton = Add<UIButton>("Upgrade", item.upgradePanel.transform);
        item.upgradeButton.onClick.Add(new EventDelegate(item, "OnUpgradeClick"));
        item.chooseButton = Go("Choose", item);
        item.chooseButton.AddComponent<UIButton>().onClick.Add(new EventDelegate(item, "OnChooseClick"));
        item.upgradeTutorial = Go("Tutorial", item);
        inventory.itemPrefab = item.gameObject;
        gui.guiBFGunInventory = inventory;
        return inventory;
    }

    static List<GunItemController> Cards(GunInventoryController inventory) => inventory.grid.GetComponentsInChildren<GunItemController>().ToList();
    /// <summary>
    /// Single fails the test if no card, or more than one card, has the gun id.
    /// </summary>
    static GunItemController Card(GunInventoryController inventory, int gunid) => Cards(inventory).Single(c => c.gunUpgradeData.data.gunid == gunid);

    [Fact]
    public void GunPanelShowsTheGunTimedGunExpiresAndInventoryChoosesAnother()
    {
        long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        SignIn(a =>
        {
            // Three guns are owned, and the current one is gun 10, which expires 30 real seconds
            // after now.
            a.guns = new List<Gun> { new Gun { id = 1, count = 5 }, new Gun { id = 4 }, new Gun { id = 10, expireTime = now + 30 } };
            a.currentGunID = 10;
        });
        var gui = Gui();
        var inventory = Inventory(gui);
        var panel = new GameObject("GunPanel").AddComponent<GunPanelController>();
        panel.icon = Label<UITexture>();
        panel.clockController = Label<ClockController>();
        panel.clockController.timeLabel = Label<UILabel>();
        FrameLoop.Step();
        Assert.NotNull(panel.icon.mainTexture);
        // Under a minute remains, so the clock reads "0:00:" and seconds.
        Assert.StartsWith("0:00:", panel.clockController.timeLabel.text);

        Click(Button(panel, "OnGunClick"));
        Assert.True(inventory.gameObject.activeSelf);
        Assert.Equal(3, Cards(inventory).Count);
        var timed = Card(inventory, 10);
        // The current gun's card uses the "_1" background; the asserts expect its choose button
        // and clock to show and its upgrade panel to stay hidden.
        Assert.Equal("FB_ui_weaponcard_00_1", timed.backgroundSprite.spriteName);
        Assert.True(timed.chooseButton.activeSelf && timed.expireTimeClock.gameObject.activeSelf);
        Assert.False(timed.upgradePanel.activeSelf || Card(inventory, 1).chooseButton.activeSelf);
        Assert.Equal("Power Gun", Card(inventory, 1).nameLabel.GetComponent<UILabel>().text);

        // The gun's half minute passes: on the server, and for the clocks, in frames.
        lock (server.State.Lock) server.State.Accounts[Profile.memberID].guns[2].expireTime = now;
        // Once gun 10 expires, the current gun falls back to 1 and its card leaves the grid.
        RunUntil(() => Profile.currentGunID == 1 && Cards(inventory).Count == 2);
        Assert.False(Profile.gunDicts.ContainsKey(10));

        // Selecting card 4 moves the "_1" background onto it and takes it off gun 1's card.
        Click(Card(inventory, 4));
        Assert.Equal("FB_ui_weaponcard_01_1", Card(inventory, 4).backgroundSprite.spriteName);
        Assert.Equal("FB_ui_weaponcard_00", Card(inventory, 1).backgroundSprite.spriteName);
        var powIcon = panel.icon.mainTexture;
        // Choosing sets the current gun locally at once and closes the inventory; the server only
        // learns of it afterwards.
        Click(Card(inventory, 4).chooseButton.GetComponent<UIButton>());
        Assert.Equal(4, Profile.currentGunID);
        Assert.False(inventory.gameObject.activeSelf);
        // The choice reaches the server, so the next gun list keeps it.
        var account = server.State.Accounts[Profile.memberID];
        RunUntil(() => account.currentGunID == 4);
        bool listed = false;
        // A fresh gun list still names gun 4, so the choice was kept on the server and not just
        // locally.
        FHHttpClient.GunRequest.GetListGun(r => listed = true);
        RunUntil(() => listed);
        Assert.Equal(4, Profile.currentGunID);
        FrameLoop.Step();
        Assert.NotSame(powIcon, panel.icon.mainTexture);
    }

    // The gun detail dialog as the scene holds it: each property row with its label and up icon.
    static GunDetailDialogController Detail(GuiManager gui)
    {
        // Fill gives each empty field its own child. The name label also needs a UILabel, since
        // the name text is read from that component.
        var detail = Fill(Add<GunDetailDialogController>("GunDetail", null, false));
        detail.nameLabel.gameObject.AddComponent<UILabel>();
        // Each property row is filled in turn so that its propLabel exists.
        foreach (var row in new[] { detail.gunRate, detail.powerRate, detail.maxHits, detail.betBonus }) Fill(row);
        gui.guiBFGunDetail = detail;
        return detail;
    }

    /// <summary>
    /// Reads the property texts in the order gun rate, power rate, max hits and bet bonus.
    /// </summary>
    static string[] Rows(GunDetailDialogController d) => new[] { d.gunRate, d.powerRate, d.maxHits, d.betBonus }.Select(r => r.propLabel.text).ToArray();

    [Fact]
    public void GunCardUpgradesThroughTheDetailDialogOnceEnoughCardsAreOwned()
    {
        var account = SignIn(a => a.guns = new List<Gun> { new Gun { id = 1, count = 5 }, new Gun { id = 4, count = 1 } });
        var gui = Gui();
        var inventory = Inventory(gui);
        var detail = Detail(gui);
        Profile.tutorialGun = true;
        GuiManager.ShowPanel(inventory);
        var card = Card(inventory, 1);
        Assert.True(card.upgradeTutorial.activeSelf);
        // Gun 1 has 5 of the 4 cards it needs, so "5/4"; gun 4 has only 1, so its upgrade click
        // leaves the detail dialog closed.
        Assert.Equal("5/4", card.gunsliderController.countLabel.text);
        Assert.Equal("Lv.1", card.levelLabel.text);
        Click(Card(inventory, 4).upgradeButton);
        Assert.False(detail.gameObject.activeSelf);
        Click(card.upgradeButton);
        Assert.True(detail.gameObject.activeSelf);
        Assert.Equal(("Power Gun", "Lv.1"), (detail.nameLabel.GetComponent<UILabel>().text, detail.levelLabel.text));
        // Rows that gain on upgrade read "current + gain"; max hits has no gain and shows "1"
        // alone.
        Assert.Equal(new[] { "1 + 1", "15 + 5", "1", "0 + 1" }, Rows(detail));

        // The server counts the cards itself: short of them, the upgrade shows its error.
        account.guns[0].count = 3;
        Click(Button(detail, "OnUpgradeClick"));
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1037) + " (409)", GUIMessageDialog.content);
        GUIMessageDialog.Close(FH.MessageBox.DialogResult.Ok);

        account.guns[0].count = 5;
        Click(Button(detail, "OnUpgradeClick"));
        // The upgrade turns gun 1 into gun 2 at level 2. Of the five cards, 5 − 4 = 1 remains
        // against the next level's 6, giving "1/6", and the current gun and the tutorial flags
        // follow.
        RunUntil(() => card.levelLabel.text == "Lv.2");
        Assert.Equal(("1/6", "Lv.2"), (card.gunsliderController.countLabel.text, detail.levelLabel.text));
        Assert.False(card.upgradeTutorial.activeSelf || Profile.tutorialGun);
        Assert.True(Profile.finishTutorialGun);
        Assert.Equal(2, Profile.currentGunID);
        Assert.Equal(new[] { 2, 4 }, Profile.gunDicts.Keys.OrderBy(k => k));
        Assert.Equal((2, 1, 2), (account.guns[0].id, account.guns[0].count, account.currentGunID));
        // After the upgrade, the rows show plain values without gains.
        RunUntil(() => Rows(detail).SequenceEqual(new[] { "2", "20", "1", "1" }));
        Click(Button(detail, "OnCloseClick"));
        Assert.False(detail.gameObject.activeSelf);
    }

    [Fact]
    public void ChestCardFillsTheGunBarAndAddsGold()
    {
        SingletonMono<FHGunManager>.instance.gunSpriteManager = new GameObject("GunSprites").AddComponent<SpriteManager>();
        var card = GunCard();
        var bar = (GunSliderController)card.gunSliderController;
        bool shown = false;
        // The 3 cards already owned plus the 2 the chest gives make 5 against the 4 required.
        var gun = new GunChestData { gunPrefab = "Gun_Pow", gunNameID = 9301, gunlevel = 1, gunInvenCount = 3, gunCount = 2, gunRequire = 4, gunTypeEvent = GunTypeEvent.Normal };
        card.ShowCard(gun, 2, () => shown = true);
        Assert.Equal(new[] { "Power Gun", "x2", "Lv.1", "3/4" }, new[] { card.cardName.text, card.cardNumber.text, card.totalTitleLabel.text, bar.countLabel.text });
        // The bar counts up to "5/4", then shows the full-bar sprite and the upgrade icon.
        RunUntil(() => bar.countLabel.text == "5/4");
        Assert.Equal("FB_ui_weapon_bar_03", bar.foreground.spriteName);
        Assert.True(bar.upgradeIcon.gameObject.activeSelf);
        card.AfterShowCard();
        Assert.True(shown);

        // A gold amount of 0 starts no iTween on the gold bar.
        card.ShowGold(0, null);
        Assert.Null(card.goldSliderController.backgroundObject.GetComponent<iTween>());
        Profile.gold = 1000;
        // The 1000 gold plus 500 gives 1500 on the profile at once, while the bar's label counts
        // up to it over frames.
        card.ShowGold(500, null);
        Assert.Equal(1500, Profile.gold);
        Assert.Equal("+500", card.cardNumber.text);
        RunUntil(() => card.goldSliderController.countLabel.text == "1500");
    }
}
