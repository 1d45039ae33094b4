/*
 * Base for tests that need a signed-in account and the shop and menu scene pieces. xUnit builds a
 * new instance for each test, so the constructor creates localization, starts the server and signs
 * in every time, then copies the account's gold and ruby into Profile so client and server begin
 * in step. The helpers build objects in the shape the shop and menu code looks them up by, and Row
 * picks rows by content index and row index, whether they are fixed children or grid clones.
 */
using System.Collections.Generic;
using System.Reflection;
using ServerStandIn;
using UnityEngine;

// Scene-building helpers of the tests that start signed in (shop, gift box, chests, hearts, free gem, daily gift).
public abstract class SignedInTest : GameTest
{
    /// <summary>
    /// The server's record of the signed-in account; tests edit it to change what the server
    /// answers and read it to check server-side results.
    /// </summary>
    protected Account me;

    protected SignedInTest()
    {
        new GameObject("Localization").AddComponent<FHLocalization>();
        StartServer();
        me = SignIn("Me");
        Profile.gold = me.gold;
        Profile.ruby = me.ruby;
    }

    protected static UILabel Label(Transform parent = null, string name = "Label") { return Add<UILabel>(name, parent); }

    // The main menu's fly targets: gold/hearts burst, chests and gifts fly to the box icon, whose badge counts them.
    protected static BFUIBoxTotal MenuEffects()
    {
        var fx = Add<FHGuiCollectibleManager>("Collectibles");
        fx.goldPrefab = Go("Gold", null, false);
        fx.heartPrefab = Go("Heart", null, false);
        var menu = Add<FHMainMenuManager>("MainMenuManager");
        menu.boxTarget = Add<BFBoxItemController>("BoxIcon");
        menu.giftPrefab = Go("Gift", null, false);
        menu.chestPrefab = Go("Chest", null, false);
        menu.chestPrefab.AddComponent<UISprite>();
        // The private static total is reset to -1 so the badge reloads from the server; the wait
        // ends once the label is neither empty nor "-1".
        typeof(BFUIBoxTotal).GetField("total", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
        var total = Fill(Add<BFUIBoxTotal>("BoxTotal", menu.boxTarget.transform));
        RunUntil(() => total.countLabel.text != "" && total.countLabel.text != "-1");
        return total;
    }

    protected static ChestController Chest(string name)
    {
        var c = Fill(Add<ChestController>(name, null, false));
        c.chestAnim = c.gameObject.AddComponent<Animator>();
        return c;
    }

    static void Rows<T>(ShopPackContent content, int count) where T : ShopItemController
    {
        for (int i = 0; i < count; i++) Fill(Add<T>("Pack" + i, content.transform));
    }

    // The shop dialog as the scene holds it: six tab contents (coin, heart, ruby, chest with fixed Pack rows;
    // package and special cloning their sample into a grid) paired with tabs Tab0..Tab5.
    protected BFUIShopController Shop(GuiManager gui)
    {
        var shop = Add<BFUIShopController>("Shop", null, false);
        gui.guiBFShopHandler = shop;
        var t = shop.transform;
        shop.main = Go("Main", t);
        // Status and confirm start hidden, as the purchase tests expect them to appear only on
        // demand.
        shop.status = Go("Status", t, false);
        Fill(Add<UIShopStatus>("ShopStatus", shop.status.transform));
        shop.confirmAlert = Go("Confirm", t, false);
        shop.confirmAlert.AddComponent<TweenScale>().duration = 0.2f;
        // The children named Description and Button/Label are the ones BuyTests finds with
        // FindChild.
        Label(shop.confirmAlert.transform, "Description");
        Label(Add<UIButton>("Button", shop.confirmAlert.transform).transform);
        shop.tabs = Go("Tabs", t);
        Fill(shop).packContents = new List<ShopPackContent>();
        var types = new[] { BFShopContentType.SelectCoinPack, BFShopContentType.SelectHeartPack, BFShopContentType.SelectRubyPack,
            BFShopContentType.SelectChestPack, BFShopContentType.SelectPackagePack, BFShopContentType.SelectSpecialPack };
        for (int i = 0; i < 6; i++)
        {
            Fill(Add<UIShopTabController>("Tab" + i, shop.tabs.transform));
            ShopPackContent content;
            var parent = shop.main.transform;
            if (i == 0) content = Add<BFUICoinPack>("Coin", parent);
            else if (i == 1) content = Add<BFUIHeartPack>("Heart", parent);
            else if (i == 2) content = Add<BFUIRubyPack>("Ruby", parent);
            else if (i == 3) content = Add<BFUIChestPack>("ChestPack", parent);
            else if (i == 4)
            {
                var package = Add<BFUIPackagePack>("Package", parent);
                package.samplePack = Fill(Add<ShopPackageItemController>("Sample", package.transform)).gameObject;
                content = Fill(package);
            }
            else
            {
                var special = Add<BFUISpecialPack>("Special", parent);
                var row = Fill(Add<ShopSpecialItemController>("Sample", special.transform));
                // The special row's icon is pointed at its item sprite.
                row.icon = row.itemSprite;
                special.samplePack = row.gameObject;
                content = Fill(special);
            }
            // Coin, heart and ruby contents get two fixed rows each and the chest content three;
            // package and special get none, because they clone their sample.
            if (i < 3) Rows<ShopItemController>(content, 2);
            else if (i == 3) Rows<ShopChestItemController>(content, 3);
            content.ShopType = types[i];
            shop.packContents.Add(content);
        }
        return shop;
    }

    protected static ShopItemController Row(BFUIShopController shop, int content, int row)
    {
        var c = shop.packContents[content];
        // Passing true includes inactive objects, so a grid is found even while its content is
        // hidden; contents without a grid are indexed by their own children.
        var grid = c.GetComponentInChildren<UIGrid>(true);
        return (grid != null ? grid.transform : c.transform).GetChild(row).GetComponent<ShopItemController>();
    }

    // Opens the shop as the menu's shop button does and waits until all six lists are shown.
    protected BFUIShopController OpenShop(GuiManager gui, object tab = null)
    {
        var shop = Shop(gui);
        GuiManager.ShowPanel(shop, tab);
        // The first coin row's name is filled only after the server lists arrive, so it serves as
        // the signal that loading is done.
        RunUntil(() => !string.IsNullOrEmpty(Row(shop, 0, 0).itemName.text));
        return shop;
    }
}
