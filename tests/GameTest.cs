using System;
using System.IO;
using Host;
using UnityEngine;

/// <summary>
/// Each test starts from a clean state: its own persistentDataPath, the engine reset, and the game
/// booted as the host boots it (Startup sets Constant's levels and progress).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataDir = Path.Combine(Path.GetTempPath(), "td-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        GameHost.Setup(dataDir);
        Constant.world = 1;
        Constant.level = 1;
        GameHost.Boot();
    }

    protected static string Run(string command)
    {
        return GameHost.Execute(command);
    }

    public void Dispose()
    {
        Engine.Reset();
        Directory.Delete(dataDir, true);
    }
}
