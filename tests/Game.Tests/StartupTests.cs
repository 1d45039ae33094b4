/*
 * Checks two startup services: text lookup follows the language set on a scene localization
 * component, and main-loop callbacks run each frame in order until stopped.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using ZalteVo;

public class StartupTests : GameTest
{
    [Fact]
    public void StartupTextFollowsTheLanguageOfTheSceneLocalization()
    {
        var localization = new GameObject("Localization").AddComponent<FHLocalization>();
        localization.currLang = FHLocalization.Language.Korean;
        Assert.Equal("로딩중", SimpleLocalizeText.Get("Loading"));
        // Keys with no entry come back unchanged.
        Assert.Equal("unknown key", SimpleLocalizeText.Get("unknown key"));
    }

    [Fact]
    public void MainLoopCallbacksRunEachFrameInTheirOrder()
    {
        var calls = new List<string>();
        System.Action late = () => calls.Add("late"), early = () => calls.Add("early");
        CoroutineManager.Start(CoroutineManager.MainLoop.Update, late, 5);
        // This is registered after the callback given 5, yet the expected calls show it runs first
        // in each frame.
        CoroutineManager.Start(CoroutineManager.MainLoop.Update, early, 1);
        var system = ZalteVoSystem.instance;
        FrameLoop.Step();
        CoroutineManager.Stop(CoroutineManager.MainLoop.Update, late);
        // Only the early callback remains for this step, which gives the third recorded entry.
        FrameLoop.Step();
        CoroutineManager.Stop(CoroutineManager.MainLoop.Update, early);
        Assert.Equal(new[] { "early", "late", "early" }, calls);
    }
}
