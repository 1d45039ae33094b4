using System;
using System.IO;
using ServerStandIn;
using UnityEngine;
using Xunit;
using ZalteVo;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine and its own saved-data folder; StartServer points the game at a fresh server stand-in.
public abstract class GameTest : IDisposable
{
    protected GameServer server;

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        FrameLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    protected GameServer StartServer()
    {
        server = new GameServer();
        server.Start();
        ZalteVoSettings.instance.serverURL = server.BaseUrl;
        ZalteVoSettings.instance.roomServerURL = server.RoomUrl;
        return server;
    }

    // Steps frames until done() holds; fails the test when it never does.
    protected static void RunUntil(Func<bool> done, int maxFrames = 3000)
    {
        Assert.True(FrameLoop.RunUntil(done, maxFrames), "the frame loop did not reach the expected state");
    }

    public virtual void Dispose()
    {
        FrameLoop.Reset();
        if (server != null) server.Stop();
    }
}
