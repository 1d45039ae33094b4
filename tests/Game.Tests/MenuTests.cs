/*
 * Drives the start and main menu panels. Each test builds the panel components by hand on fresh
 * GameObjects, calls their button handlers by name through Click and Button, and then either steps
 * frames or runs until the scene changes. The MainMenu helper is rebuilt after every scene change.
 * It wires the mode buttons, each with a Bg/laydar child, before assigning them to the menu. It
 * also adds the shop event object, the HUD and the event controller with its web view sample.
 */
using UnityEngine;
using Xunit;

public class MenuTests : MainMenuTest
{
    [Fact]
    public void StartButtonLogsInAndOpensTheMainMenu()
    {
        StartServer();
        LoadScene("Start");
        var panel = new GameObject("StartPanel").AddComponent<BFStartPanel>();
        panel.WaitMenu = new GameObject("WaitMenu");
        // The wait menu starts inactive, so the next assertion shows that the click switched it
        // on.
        panel.WaitMenu.SetActive(false);
        Click(Button(panel, "OnStartBattleFishing"));
        Assert.True(panel.WaitMenu.activeSelf);
        RunUntil(() => SceneName == "MainMenu");
        // The account is found by the member id that login wrote into Profile, so this checks that
        // login and the server agree on gold.
        var account = server.State.Accounts[Profile.memberID];
        Assert.Equal(account.gold, Profile.gold);
        Assert.True(FHNetworkManager.IsDailyBonus);
        // Unity overloads == so that a destroyed GameObject compares equal to null. This passes
        // only if the wait menu was destroyed during the scene change.
        Assert.True(panel.WaitMenu == null);
    }

    FHMainMenuPanel MainMenu(out UIButton single, out UIButton battle)
    {
        Gui();
        var menu = new GameObject("MainMenuPanel").AddComponent<FHMainMenuPanel>();
        single = Button(menu, "OnBFSinglePlayClick", "Single");
        battle = Button(menu, "OnOnlinePlayClick", "Battle");
        // Each mode button gets an inactive Bg/laydar child. The test later expects the menu to
        // turn on the single-play one.
        foreach (var b in new[] { single, battle }) Go("laydar", Go("Bg", b).transform, false);
        menu.SingleMode = single;
        menu.BattleMode = battle;
        menu.shopEventObject = new GameObject("ShopEvent");
        menu.uiUser = Fill(Add<FHPlayerHudPanel>("Hud"));
        menu.eventController = new GameObject("Event").AddComponent<EventController>();
        menu.eventController.sampleUniWeb = new GameObject("Web").AddComponent<UniWebView>();
        return menu;
    }

    [Fact]
    public void MainMenuShowsDailyGiftOrEventOnceAndMovesBetweenScenes()
    {
        UIButton single, battle;
        LoadScene("MainMenu");
        FHNetworkManager.IsDailyBonus = true;
        var menu = MainMenu(out single, out battle);
        // One frame lets the menu's start-up run. With IsDailyBonus set, it shows the daily gift
        // and clears the flag.
        FrameLoop.Step();
        Assert.True(GuiManager.instance.guiDailyGift.gameObject.activeSelf);
        Assert.False(FHNetworkManager.IsDailyBonus);
        Assert.True(single.transform.FindChild("Bg").FindChild("laydar").gameObject.activeSelf);
        // While the daily gift is shown, no event web view is created.
        Assert.Null(menu.eventController.GetComponentInChildren<UniWebView>());

        Profile.user_name = "Nemo";
        menu.UpdateUserInfo();
        Assert.Equal("Nemo", menu.uiUser.nameLabel.text);
        menu.UpdateShopEvent(true);
        Assert.True(menu.shopEventObject.activeSelf);
        Click(Button(menu, "ShowShop"));
        Assert.True(GuiManager.instance.guiBFShopHandler.gameObject.activeSelf);

        Click(single);
        RunUntil(() => SceneName == "singlelobby");
        menu = MainMenu(out single, out battle);
        FrameLoop.Step();
        Click(Button(menu, "OnPressBackBtn"));
        RunUntil(() => SceneName == "MainMenu");

        // The bonus flag is already cleared and a member id is set, so the next menu opens the
        // event page instead, and its URL ends in that id, 42.
        Profile.memberID = "42";
        menu = MainMenu(out single, out battle);
        FrameLoop.Step();
        Assert.False(GuiManager.instance.guiDailyGift.gameObject.activeSelf);
        var web = menu.eventController.GetComponentInChildren<UniWebView>();
        Assert.EndsWith("/webview/event/42", web.loadedUrl);
        // Building the menu a second time shows no web view, so the event page appears only once.
        menu = MainMenu(out single, out battle);
        FrameLoop.Step();
        Assert.Null(menu.eventController.GetComponentInChildren<UniWebView>());

        Click(battle);
        RunUntil(() => SceneName == "TablesRoom");
    }

    [Fact]
    public void MenuBarButtonsOpenTheirDialogs()
    {
        var gui = Gui();
        var bar = new GameObject("MenuBar").AddComponent<BFMenuPanelController>();
        // Each handler name is paired with the GuiManager dialog it should activate. The name is
        // passed as the assertion message, so a failure names the handler.
        var pairs = new[] { ("ShowShop", gui.guiBFShopHandler), ("ShowRanking", gui.guiBFRanking), ("ShowOption", gui.guiBFOption),
            ("ShowDaily", gui.guiDailyGift), ("ShowMission", gui.guiBFMission), ("ShowFriend", gui.guiBFFacebook), ("ShowBox", gui.guiBFBox) };
        foreach (var (method, dialog) in pairs)
        {
            Click(Button(bar, method));
            Assert.True(dialog.gameObject.activeSelf, method);
        }
    }
}
