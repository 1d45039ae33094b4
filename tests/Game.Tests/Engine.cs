using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine and its own saved-data folder.
public abstract class GameTest : IDisposable
{
    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
        FrameLoop.Reset();
        PlayerPrefs.DeleteAll();
    }

    public virtual void Dispose()
    {
        FrameLoop.Reset();
    }
}
