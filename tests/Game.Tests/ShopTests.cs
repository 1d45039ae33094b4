/*
 * Drives the shop dialog and its purchase paths against the test server: loading the lists after a
 * rejected first request and a retry, switching tabs, the waiting status with its countdown,
 * buying with ruby, buying a chest, gifting to another player, store purchases with and without a
 * receipt the server knows, and the package event dialog that opens the package tab. Both classes
 * inherit SignedInTest, so each test starts with a signed-in account me whose gold and ruby are
 * copied into Profile, and builds its scene with the Shop, OpenShop, MenuEffects and Chest
 * helpers. Server effects are checked on me and server.State, client effects on Profile and the
 * dialog's labels.
 */
using System.Linq;
using FH.MessageBox;
using UnityEngine;
using Xunit;

public class ShopTests : SignedInTest
{
    /// <summary>
    /// Advances n frames of the default length.
    /// </summary>
    static void Frames(int n) { for (int i = 0; i < n; i++) FrameLoop.Step(); }

    [Fact]
    public void ShopLoadsSixListsRetriesSwitchesTabsWaitsAndCloses()
    {
        // Listing the special pack type as an event type is what lights only the sixth tab's event
        // marker below.
        server.State.EventShopTypes.Add((int)BFShopContentType.SelectSpecialPack);
        var gui = Gui();
        var shop = Shop(gui);
        // A stale signature makes the server reject the list request, and the shop shows text 1037
        // with " (401)" appended.
        Profile.sig = "stale";
        GuiManager.ShowPanel(shop);
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1037) + " (401)", GUIMessageDialog.content);
        Frames(10);
        // The signature is restored before Retry, so the repeated request succeeds and fills the
        // first coin row.
        Profile.sig = me.sig;
        GUIMessageDialog.Close(DialogResult.Retry);
        RunUntil(() => !string.IsNullOrEmpty(Row(shop, 0, 0).itemName.text));
        // The waiting object hides one frame after the lists arrive.
        FrameLoop.Step();
        Assert.False(shop.waitingObject.activeSelf);
        // Coin amounts are shown with thousands separators, and the second row costs 50.
        Assert.Equal(new[] { "10,000", "60,000" }, new[] { 0, 1 }.Select(i => Row(shop, 0, i).itemName.text));
        Assert.Equal("50", Row(shop, 0, 1).itemPrice.text);
        // Of the six contents, only the coin content is shown at first.
        Assert.Equal(Text(3047, 1), ((BFUIPackagePack)shop.packContents[4]).descriptionText.text);
        Assert.Equal("x100", ((ShopPackageItemController)Row(shop, 4, 0)).gemLabel.text);
        var tabs = shop.tabs.GetComponentsInChildren<UIShopTabController>();
        Assert.Equal(new[] { false, false, false, false, false, true }, tabs.Select(t => t.eventObject.activeSelf));
        Assert.Equal(new[] { true, false, false, false, false, false }, shop.packContents.Select(c => c.gameObject.activeSelf));
        var special = (BFUISpecialPack)shop.packContents[5];
        // The special pack clones its sample into the grid once per item; Setup with an empty list
        // leaves no rows and shows the description label instead.
        Assert.Equal(1, special.grid.transform.childCount);
        special.Setup(shop, new System.Collections.Generic.List<ShopItem>());
        Assert.Equal((0, true), (special.grid.transform.childCount, special.descriptionLabel.gameObject.activeSelf));

        tabs[1].OnTabClick();
        Assert.Equal(new[] { false, true, false, false, false, false }, shop.packContents.Select(c => c.gameObject.activeSelf));
        Assert.True(tabs[1].selectedObject.activeSelf && !tabs[0].selectedObject.activeSelf);

        // The waiting status hides the main area and shows text 1006 with a countdown from 3.
        shop.ChangeStatus(true, 3);
        var status = shop.status.GetComponentInChildren<UIShopStatus>();
        Assert.Equal((false, Text(1006), "3"), (shop.main.activeSelf, status.message.text, status.countdown.text));
        // Thirty-one default frames take the countdown from 3 to 2.
        Frames(31);
        Assert.Equal("2", status.countdown.text);
        shop.ChangeStatus(false);
        // Leaving the status brings back the main area with the tab that was selected before, here
        // the heart content.
        Assert.True(shop.main.activeSelf && !shop.status.activeSelf && shop.packContents[1].gameObject.activeSelf);

        shop.OnBtnClose();
        // Closing hides the dialog and clears its static instance.
        Assert.True(!shop.gameObject.activeSelf && BFUIShopController.instance == null);
    }
}

public class BuyTests : SignedInTest
{
    [Fact]
    public void BuyingCoinsAndHeartsWithRubyConfirmsAndShowsTheResult()
    {
        // Ruby is set on both the server account and the client profile, since the tests below let
        // the two disagree on purpose.
        me.ruby = Profile.ruby = 100;
        var gui = Gui();
        MenuEffects();
        var shop = OpenShop(gui);
        Row(shop, 0, 1).OnItemClick();
        var confirm = shop.confirmAlert.transform;
        Assert.True(shop.confirmAlert.activeSelf);
        // The confirm text is built from text 2060 with the amount "60000 + 5000" and text 3052,
        // and the button shows the price 50.
        Assert.Equal(Text(2060, "60000 + 5000", Text(3052)), confirm.FindChild("Description").GetComponent<UILabel>().text);
        Assert.Equal("50", confirm.FindChild("Button").FindChild("Label").GetComponent<UILabel>().text);
        // Accepting shows the waiting status; the result dialog then reports gold raised to 66,000
        // and ruby charged from 100 to 50 on the server.
        shop.AcceptConfirm();
        Assert.True(shop.status.activeSelf);
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1026, 50, 60000, 5000), GUIMessageDialog.content);
        Assert.Equal(66000, Profile.gold);
        Assert.Equal("66,000", shop.coinLabel.text);
        Assert.Equal(50, me.ruby);
        RunUntil(() => !shop.confirmAlert.activeSelf);

        // isShowing is cleared by hand so the next RunUntil waits for a new dialog and not for the
        // one already shown.
        GUIMessageDialog.isShowing = false;
        Row(shop, 1, 0).OnItemClick();
        Assert.Equal(Text(2060, "5", Text(3057)), confirm.FindChild("Description").GetComponent<UILabel>().text);
        shop.AcceptConfirm();
        RunUntil(() => GUIMessageDialog.isShowing);
        // Five hearts are bought; the profile shows 10, which means it held 5 before.
        Assert.Equal(Text(1033, 5, 5), GUIMessageDialog.content);
        Assert.Equal(10, Profile.heart);

        GUIMessageDialog.isShowing = false;
        // The client still believes it has 50 ruby but the server has none, so the server refuses
        // with text 1001 and hearts stay at 10.
        me.ruby = 0;
        Row(shop, 1, 1).OnItemClick();
        shop.AcceptConfirm();
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1001), GUIMessageDialog.content);
        Assert.Equal(10, me.heart);

        // With the client's ruby also at 0, the shop refuses at once without a server round trip,
        // shows text 3079 and keeps the main area open.
        Profile.ruby = 0;
        Row(shop, 1, 1).OnItemClick();
        shop.AcceptConfirm();
        Assert.Equal(Text(3079), GUIMessageDialog.content);
        Assert.True(shop.main.activeSelf);
    }

    [Fact]
    public void BuyingAChestShowsItsContentsAndPutsItInTheGiftBox()
    {
        me.ruby = Profile.ruby = 100;
        var gui = Gui();
        var total = MenuEffects();
        var conform = Add<ShopChestConformController>("ChestConform", null, false);
        gui.guiBFShopChestConform = conform;
        conform.chestAnchor = Go("Anchor").transform;
        // Every public field whose name ends with ChestPrefab gets its own inactive chest model
        // with an Animator.
        foreach (var f in typeof(ShopChestConformController).GetFields())
            if (f.Name.EndsWith("ChestPrefab")) f.SetValue(conform, Chest(f.Name).gameObject);
        var cards = Fill(conform).gunCardController = Add<CFChestGunCardController>("Cards");
        Fill(cards).sampleItemController = Fill(Add<CFChestGunItemChestController>("GunSample", cards.transform)).gameObject;
        Add<FHGunManager>("GunManager").gunSpriteManager = Add<SpriteManager>("Sprites");
        var shop = OpenShop(gui, BFShopContentType.SelectChestPack);
        Assert.Equal(Text(9211), Row(shop, 3, 0).itemName.text);

        Row(shop, 3, 0).OnItemClick();
        // The chest dialog shows the name, price 30, minimum gold 1000, one gun card and a chest
        // model under the anchor whose animator has a Show parameter.
        Assert.Equal((true, Text(9211), "30", "1000"), (conform.gameObject.activeSelf, conform.chestName.text, conform.priceValue.text, conform.goldMin.text));
        Assert.Equal(1, cards.chestGuns.transform.childCount);
        var model = conform.chestAnchor.GetComponentInChildren<ChestController>();
        Assert.True(model.chestAnim.parameters.ContainsKey("Show"));

        // Buying closes the dialog, stores a gift of type 11 on the server, charges 100 - 30 = 70
        // ruby left, and raises the gift box badge to 1.
        conform.OnBuyClick();
        Assert.False(conform.gameObject.activeSelf);
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1038, Text(9211)), GUIMessageDialog.content);
        Assert.Equal(11, me.gifts.Single().type);
        Assert.Equal(70, me.ruby);
        RunUntil(() => total.countLabel.text == "1");
        // The model has been destroyed, and Unity's overloaded == makes a destroyed object compare
        // equal to null.
        Assert.True(model == null);
    }

    [Fact]
    public void GiftingAnItemSendsItToTheNamedPlayersBox()
    {
        var bob = server.State.NewAccount();
        bob.user_name = "Bob";
        me.ruby = Profile.ruby = 100;
        // With isPurchased set, the first coin row's gift button is shown.
        Profile.isPurchased = true;
        var gui = Gui();
        MenuEffects();
        var input = Fill(Add<BFUIGiftInputNickName>("GiftNick", null, false));
        gui.guiBFGiftInputNickName = input;
        var shop = OpenShop(gui);
        var row = Row(shop, 0, 0);
        Assert.True(Get<GameObject>(row, "giftButton").activeSelf);

        row.OnItemGift();
        Assert.True(input.gameObject.activeSelf);
        Assert.Equal(Text(3051, "10000", Text(3052)), Get<UILabel>(input, "text").text);
        Get<UILabel>(input, "nickName").text = "Bob";
        // Gifting to an existing nickname stores a type 1 gift of 10000 on that account and
        // charges 10 ruby, leaving 90.
        input.OnOK();
        Assert.False(input.gameObject.activeSelf);
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1030, 10000, "Bob"), GUIMessageDialog.content);
        Assert.Equal(10000, bob.gifts.Single(g => g.type == 1).value);
        Assert.Equal(90, Profile.ruby);

        GUIMessageDialog.isShowing = false;
        row.OnItemGift();
        Get<UILabel>(input, "nickName").text = "Nobody";
        // An unknown nickname brings text 1031 with that name, and no ruby is charged.
        input.OnOK();
        RunUntil(() => GUIMessageDialog.isShowing);
        Assert.Equal(Text(1031, "Nobody"), GUIMessageDialog.content);
        Assert.Equal(90, me.ruby);
    }

    [Fact]
    public void StorePacksFailUnpaidAndGoToTheGiftBoxWhenPaid()
    {
        var gui = Gui();
        var total = MenuEffects();
        var shop = OpenShop(gui, BFShopContentType.SelectRubyPack);
        // Unpaid by the store; then paid with a receipt the server was not given, which it refuses.
        foreach (string receipt in new[] { null, "receipt" })
        {
            // The store hook returns this receipt for the purchase; null stands for an unpaid
            // purchase.
            UnityEngine.Purchasing.UnityPurchasing.TestReceipt = receipt;
            GUIMessageDialog.isShowing = false;
            Row(shop, 2, 0).OnItemClick();
            RunUntil(() => GUIMessageDialog.isShowing);
            Assert.Equal(Text(1002), GUIMessageDialog.content);
            Assert.True(shop.main.activeSelf && shop.gameObject.activeSelf);
            Assert.Empty(me.gifts);
        }

        GUIMessageDialog.isShowing = false;
        // Once the server holds the receipt, a package purchase is accepted.
        lock (server.State.Lock) server.State.Receipts.Add("receipt");
        var package = (ShopPackageItemController)Row(shop, 4, 0);
        Assert.Equal(Text(9401), package.itemName.text);
        package.OnItemClick();
        RunUntil(() => GUIMessageDialog.isShowing);
        // Success shows text 1023, marks the profile as purchased, records "package_1", closes the
        // shop and leaves two gifts, of types 2 and 11, the first worth 100.
        Assert.Equal(Text(1023), GUIMessageDialog.content);
        Assert.True(Profile.isPurchased);
        Assert.Contains("package_1", shop.purchaseListIDs);
        Assert.False(shop.gameObject.activeSelf);
        Assert.Equal(new[] { 2, 11 }, me.gifts.Select(g => g.type));
        Assert.Equal(100, me.gifts[0].value);
        RunUntil(() => total.countLabel.text == "1");

        // Reopened on the package tab, the bought package is greyed out, and clicking it only
        // shows text 6025 without adding a gift.
        GuiManager.ShowPanel(shop, BFShopContentType.SelectPackagePack);
        package = (ShopPackageItemController)Row(shop, 4, 0);
        Assert.Equal(Color.gray, package.packageSprite.color);
        package.OnItemClick();
        Assert.Equal(Text(6025), GUIMessageDialog.content);
        Assert.Equal(2, me.gifts.Count);
    }

    [Fact]
    public void PackageEventOpensThePackageTabAndRemembersDontShow()
    {
        var gui = Gui();
        var dialog = Fill(Add<PackageEventDialogController>("PackageEvent", null, false));
        gui.guiPackageEvent = dialog;
        var card = Fill(Add<PackageEventItemController>("Card", dialog.transform));
        card.packageID = 2;
        Profile.level = 7;
        // dontShowPackageDay starts at 0 so the dialog is shown.
        SavedSettings.instance.dontShowPackageDay = 0;
        GuiManager.ShowPanel(dialog);
        FrameLoop.Step();
        // Title and description both take the profile level 7, and package 2 shows chest sprite
        // chest_13.
        Assert.Equal(Text(3212, 7), dialog.titleLabel.text);
        Assert.Equal(Text(3213, 7), dialog.descriptionLabel.text);
        Assert.Equal("chest_13", card.chestSprite.spriteName);

        dialog.dontShowToggle.value = true;
        var shop = Shop(gui);
        dialog.OnShopClick();
        Assert.False(dialog.gameObject.activeSelf);
        // The package choice stores the day of the month, unlike the event page, which stores a
        // day count since DateTime.MinValue.
        Assert.Equal(System.DateTime.Now.Day, SavedSettings.instance.dontShowPackageDay);
        // The shop is awaited until the package content, index 4, is the only one shown.
        RunUntil(() => shop.packContents[4].gameObject.activeSelf);
        Assert.Equal(new[] { false, false, false, false, true, false }, shop.packContents.Select(c => c.gameObject.activeSelf));
    }
}
