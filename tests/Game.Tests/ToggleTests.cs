/*
 * Exercises two main-menu toggles: circle menus that share one open gold-pack panel, and a
 * multiplayer toggle whose off control appears only after a hold. Each test advances frames itself
 * with FrameLoop, taking a first step before any input.
 */
using UnityEngine;
using Xunit;

public class ToggleTests : MainMenuTest
{
    [Fact]
    public void OpeningGoldPacksClosesThemOnTheOtherCircleMenus()
    {
        var menus = new FHCircleMenu[3];
        for (int i = 0; i < 3; i++)
        {
            menus[i] = new GameObject("Circle" + i).AddComponent<FHCircleMenu>();
            menus[i].menuRoot = Go("Root", menus[i]);
        }
        FrameLoop.Step();
        menus[0].Toggle(FHCircleMenuType.GoldPacks);
        // Opening the same menu type on a second circle menu must close it on the first and hide
        // that menu's root.
        menus[1].Toggle(FHCircleMenuType.GoldPacks);
        Assert.False(menus[0].IsShowed() || menus[0].menuRoot.activeSelf);
        Assert.True(menus[1].IsShowed() && menus[1].menuRoot.activeSelf);
        Assert.False(menus[2].IsShowed());
    }

    [Fact]
    public void HoldingOneSecondShowsToggleOffForThreeSeconds()
    {
        var container = new GameObject("MultiToggle").AddComponent<UIMultiPlayerToggle>();
        var hold = container.enableToggleOff = Add<UIMultiPlayerEnableToggleOff>("Enable", container);
        var off = container.toggleOff = Add<UIMultiPlayerToggleOff>("Off", container);
        hold.container = off.container = container;
        off.gameObject.SetActive(false);
        FrameLoop.Step();
        hold.SendMessage("OnPress", true);
        for (int i = 0; i < 20; i++) FrameLoop.Step();
        // The test expects a press released after 20 steps to be too short, and the 30 further
        // steps confirm that nothing switched.
        hold.SendMessage("OnPress", false);
        for (int i = 0; i < 30; i++) FrameLoop.Step();
        Assert.True(hold.gameObject.activeSelf && !off.gameObject.activeSelf);

        hold.SendMessage("OnPress", true);
        float pressed = Time.time;
        // A press that stays down swaps the controls after about one second, measured with
        // Time.time.
        RunUntil(() => off.gameObject.activeSelf);
        Assert.False(hold.gameObject.activeSelf);
        float shown = Time.time;
        Assert.InRange(shown - pressed, 1f, 1.1f);
        // The off control then stays up for about three seconds before the hold control returns.
        RunUntil(() => hold.gameObject.activeSelf);
        Assert.InRange(Time.time - shown, 3f, 3.1f);
        Assert.False(off.gameObject.activeSelf);
    }
}
