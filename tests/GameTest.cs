using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example host does, in a fresh save folder, with the log captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();
    protected readonly string data = Path.Combine(Path.GetTempPath(), "slide-puzzle-test-" + Guid.NewGuid());
    protected Host host;

    protected GameTest()
    {
        Console.SetOut(log);
    }

    /// <summary>Starts the game on progress an earlier run saved, given as "key=value".</summary>
    protected Host Start(params string[] saved)
    {
        return Start(null, saved);
    }

    /// <summary>The same, with setup changing the scene before its first frame.</summary>
    protected Host Start(Action<Scene> setup, params string[] saved)
    {
        Directory.CreateDirectory(data);
        File.WriteAllLines(Path.Combine(data, "playerprefs.txt"), saved);
        return host = new Host(data, setup);
    }

    protected GameManager Game { get { return host.scene.game; } }

    protected void Run(params string[] commands)
    {
        foreach (var command in commands) host.Run(command);
    }

    protected string Show() { return host.Show(); }

    /// <summary>The log since the last call.</summary>
    protected string TakeLog()
    {
        var text = log.ToString();
        log.GetStringBuilder().Clear();
        return text;
    }

    protected Transform Level(int index) { return Game.levels[index]; }

    protected Vector3 Position(int level, string block) { return Level(level).Find(block).position; }

    protected int Saved(string key) { return PlayerPrefs.GetInt(key); }

    /// <summary>Solves the board of the shown level: Block2 left, Block1 down, MainBox out.</summary>
    protected void Solve()
    {
        Run("drag 11.25 0 2.25 0", "drag 9 11.25 9 2.25", "drag 2.25 9 20.25 9");
    }

    public void Dispose()
    {
        Engine.Shutdown();
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Console.SetOut(console);
        if (Directory.Exists(data)) Directory.Delete(data, true);
    }
}
