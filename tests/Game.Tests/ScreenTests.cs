/*
 * Drives menu screens in a test scene and checks what they show: the ranking dialog filled from
 * the server and the Facebook friends graph, the HUD gold, ruby and trophy counters, the gift
 * nickname dialog, and the event and guide web views. Each test builds only the objects a screen
 * reads and registers them on GuiManager.instance, where the screen's entry point finds them, then
 * calls that entry point as a click would. Server replies are awaited with RunUntil, and
 * time-based effects are advanced with FrameLoop.Step, so assertions follow frames rather than
 * wall-clock time.
 */
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using Xunit;
using ZalteVo.Facebook;

public class ScreenTests : AccountScreenTest
{
    // The ranking dialog with its three tabs and the row prefab.
    static BFUIRanking MakeRanking()
    {
        var r = new GameObject("guiBFRanking").AddComponent<BFUIRanking>();
        r.tabs = new UIRankingTabController[3];
        // Each tab's RankType is the enum value of its index, so the tests pick a ranking by
        // clicking tabs[0], tabs[1] or tabs[2].
        for (int i = 0; i < 3; i++) (r.tabs[i] = Fill(Add<UIRankingTabController>("Tab" + i, r.transform))).RankType = (BFRankingType)i;
        // The children added below carry the names the assertions look up with transform.Find,
        // such as "BGmine", "trophy/counts" and the medal objects, so renaming one breaks those
        // lookups.
        var row = Fill(Fill(r).itemTemplate);
        Transform t = row.transform;
        Go("BG", t);
        // BGmine starts hidden and BG shown, so the test can see the signed-in account's row swap
        // them.
        Go("BGmine", t).SetActive(false);
        Add<UILabel>("level", t);
        Add<UITexture>("user_pic", t);
        Add<UISprite>("user_spr", t);
        Add<UILabel>("counts", Go("trophy", t).transform);
        // Six medal objects, medal_1..3 and legend_medal_1..3, start hidden; each ranking is
        // expected to reveal only the one that matches a row's place.
        foreach (var m in new[] { "medal_", "legend_medal_" })
            for (int i = 1; i <= 3; i++) Go(m + i, t).SetActive(false);
        // The template and dialog start inactive; Rows calls GetComponentsInChildren without
        // includeInactive, which ignores components on inactive objects.
        row.gameObject.SetActive(false);
        r.gameObject.SetActive(false);
        // ShowRanking is later called with no reference to this dialog, so this registration is
        // how the menu reaches it.
        GuiManager.instance.guiBFRanking = r;
        return r;
    }

    static RankingItemController[] Rows(BFUIRanking r) { return r.grid.GetComponentsInChildren<RankingItemController>(); }

    /// <summary>
    /// activeSelf is the object's own flag, so a child reads as on even while a parent is inactive;
    /// a missing child makes Find return null and the call then throws.
    /// </summary>
    static bool On(RankingItemController row, string child) { return row.transform.Find(child).gameObject.activeSelf; }

    [Fact]
    public void RankingTabsListFriendsAndEveryoneFromTheServer()
    {
        StartServer();
        var me = SignIn("Ann", 12);
        // These values are what the friends ranking must show on the first row: score "1,234,567",
        // level "12", trophies "5" and country sprite "VN".
        me.trophy = 5; me.gold = 1234567; me.countryCode = "VN"; me.fbId = "fb1";
        var s = server.State;
        // Three more accounts with trophies 9, 0 and 3; two have Facebook ids, but the graph reply
        // below names only fb2 as a friend.
        foreach (var (name, trophy, fb) in new[] { ("Bob", 9, ""), ("Carl", 0, "fb2"), ("Dan", 3, "fb3") })
        {
            var a = s.NewAccount();
            a.user_name = name; a.trophy = trophy; a.fbId = fb; a.countryCode = "KR";
        }
        SignInFacebook("fb1", "Ann", true);
        // With fb2 as the only friend, the friends tab lists the signed-in account plus that one,
        // which is two rows.
        FB.TestGraph["/me/friends?fields=id,name,picture.width(50).height(50)"] = "{\"data\":[{\"id\":\"fb2\",\"name\":\"C\"}]}";
        var r = MakeRanking();
        new GameObject("Menu").AddComponent<BFMenuPanelController>().ShowRanking();
        RunUntil(() => Rows(r).Length == 2);
        var rows = Rows(r);
        Assert.Equal(new[] { "Ann", "Carl" }, rows.Select(x => x.nameItem.text));
        // The own row shows medal_1 in place of the rank label and swaps BG for BGmine.
        Assert.True(On(rows[0], "medal_1") && !rows[0].rank.gameObject.activeSelf && On(rows[0], "BGmine") && !On(rows[0], "BG"));
        Assert.Equal(("1,234,567", "12", "5", "VN", "-"), (rows[0].score.text, rows[0].transform.Find("level").GetComponent<UILabel>().text,
            rows[0].transform.Find("trophy/counts").GetComponent<UILabel>().text, rows[0].countrySprite.spriteName, rows[1].rank.text));

        // Tab 2 lists all four accounts in descending trophy order: 9, 5, 3, 0.
        r.tabs[2].OnTabClick();
        RunUntil(() => Rows(r).Length == 4);
        rows = Rows(r);
        Assert.Equal(new[] { "Bob", "Ann", "Dan", "Carl" }, rows.Select(x => x.nameItem.text));
        // This ranking marks top places with legend_medal_N and leaves the plain medal_N hidden.
        Assert.True(On(rows[0], "legend_medal_1") && On(rows[1], "legend_medal_2") && !On(rows[1], "medal_2"));
        Assert.True(r.tabs[2].selectedObject.activeSelf && !r.tabs[0].selectedObject.activeSelf);
        r.tabs[1].OnTabClick();
        // Waiting for the waiting object to hide as well as for one row rules out a list that is
        // still being replaced.
        RunUntil(() => Rows(r).Length == 1 && !r.waiting.activeSelf);
        Assert.Equal("1", Rows(r)[0].rank.text);
    }

    [Fact]
    public void HudCountersRollToTheProfileValues()
    {
        var p = Profile;
        p.gold = 3000; p.ruby = 60; p.trophy = 4;
        var property = Fill(Add<UserPropertyController>("Property"));
        var trophy = Fill(Add<UserTrophyController>("Trophy"));
        // After 0.75 s the gold label sits strictly between 0 and 3000, so the counter rolls
        // rather than jumps, while the trophy label is already final.
        FrameLoop.Step(0.5f);
        FrameLoop.Step(0.25f);
        long gold = long.Parse(property.uiGold.text);
        Assert.True(gold > 0 && gold < 3000);
        Assert.Equal("4", trophy.trophyLabel.text);
        RunUntil(() => property.uiGold.text == "3000" && property.uiRuby.text == "60");
        p.trophy = 6;
        // A single frame is enough for a trophy change to reach the label.
        FrameLoop.Step();
        Assert.Equal("6", trophy.trophyLabel.text);
    }

    [Fact]
    public void GiftNicknameDialogNamesThePackAndCancels()
    {
        var input = new GameObject("guiBFGiftInputNickName").AddComponent<BFUIGiftInputNickName>();
        GuiManager.instance.guiBFGiftInputNickName = Fill(input);
        var item = new GameObject("Pack0").AddComponent<ShopItemController>();
        item.shopItem = new ShopItem { itemType = BFShopContentType.SelectChestPack, value = 12 };
        GuiManager.ShowPanel(input, item);
        // A chest pack fills the message with text 9212 and an empty third argument; the heart
        // pack below uses its value "5" and text 3053 instead.
        Assert.Equal(Text(3051, Text(9212), ""), Get<UILabel>(input, "text").text);
        item.shopItem = new ShopItem { itemType = BFShopContentType.SelectHeartPack, value = 5 };
        GuiManager.ShowPanel(input, item);
        Assert.Equal(Text(3051, "5", Text(3053)), Get<UILabel>(input, "text").text);
        input.OnCancel();
        Assert.False(input.gameObject.activeSelf);
    }

    [Fact]
    public void EventAndGuidePagesOpenForTheMemberAndTheirCloseMessagesAreKept()
    {
        StartServer();
        var me = SignIn("Ann");
        GuiManager.instance.waitingObject = new GameObject("Waiting");
        var ranking = MakeRanking();
        var menu = new GameObject("Menu");
        var events = Add<EventController>("Event", menu.transform);
        events.sampleUniWeb = Add<UniWebView>("WebTemplate", menu.transform);
        var panel = menu.AddComponent<FHMainMenuPanel>();
        panel.eventController = events;
        panel.ShowEventWebView();
        var view = events.GetComponentInChildren<UniWebView>();
        Assert.Equal("http://www.game.example/en/webview/event/" + me.memberID, view.loadedUrl);
        Assert.True(GuiManager.instance.waitingObject.activeSelf);
        view.RaiseLoadComplete(true);
        Assert.True(view.isShowing);
        // A close message with dontshow=true stores today's day count since DateTime.MinValue in
        // dontShowEventDay and hides the waiting object; the event parameter then leads to the
        // ranking dialog, whose one row is awaited next.
        view.RaiseMessage("uniwebview://close?dontshow=true&event=weekly_ranking");
        Assert.Equal((false, (System.DateTime.Today - System.DateTime.MinValue).Days), (GuiManager.instance.waitingObject.activeSelf, SavedSettings.instance.dontShowEventDay));
        RunUntil(() => Rows(ranking).Length == 1);
        // With IsShowEvent cleared, a second ShowEventWebView leaves the waiting object hidden.
        FHNetworkManager.IsShowEvent = false;
        panel.ShowEventWebView();
        Assert.False(GuiManager.instance.waitingObject.activeSelf);

        var guide = Add<GuideController>("Guide", menu.transform);
        guide.sampleUniWeb = events.sampleUniWeb;
        // The language picks the URL's path segment: English gives "en" and Japanese gives "ja".
        FHLocalization.instance.currLang = FHLocalization.Language.Japanese;
        guide.ShowGuide();
        view = guide.GetComponentInChildren<UniWebView>();
        Assert.Equal("http://www.game.example/ja/webview/guide/" + me.memberID, view.loadedUrl);
        view.RaiseMessage("uniwebview://close");
        FrameLoop.Step();
        Assert.False(GuiManager.instance.waitingObject.activeSelf);
        // The guide can be shown again after a close, and doing so brings the waiting object back.
        guide.ShowGuide();
        Assert.True(GuiManager.instance.waitingObject.activeSelf);
    }
}
