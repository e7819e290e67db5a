using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The game and the engine stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as host/ does, in a fresh folder of its own, and plays it with the host's
/// commands. Disposing quits the game and fails the test if the game logged an error.
/// </summary>
public sealed class GameSession : IDisposable
{
    private readonly string previousFolder = Directory.GetCurrentDirectory();
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "spinner-tests-" + Guid.NewGuid().ToString("N"));
    public readonly StringWriter Output = new StringWriter();

    public GameSession()
    {
        Directory.CreateDirectory(Folder);
        Directory.SetCurrentDirectory(Folder);
        Start();
    }

    private void Start()
    {
        Engine.Reset();
        Time.timeScale = 1;
        TimerManager.GoOn();
        Host.StartGame();
    }

    /// <summary>
    /// Quits as the phone would (the player is saved) and starts the program again.
    /// </summary>
    public void Restart()
    {
        Engine.Quit();
        Start();
    }

    public GameSession Do(params string[] lines)
    {
        foreach (string line in lines)
        {
            Host.Execute(line, Output);
        }
        return this;
    }

    public GameSession ToMenu()
    {
        return Do("wait 3");
    }

    /// <summary>
    /// Upward drags on the right half: a counter-clockwise spin at the spinner's top speed.
    /// </summary>
    public GameSession Spin()
    {
        return Do("down SpinnerControl 900 900", "move 900 1200", "move 900 1500", "move 900 1800", "up");
    }

    public List<string> Panels
    {
        get { return Host.Panels().ConvertAll(panel => panel.name); }
    }

    public string Top
    {
        get { return Panels[Panels.Count - 1]; }
    }

    public T Find<T>(string name) where T : Component
    {
        return (T)Host.Find(name, typeof(T));
    }

    public string Text(string name)
    {
        return Find<UnityEngine.UI.Text>(name).text;
    }

    public void Dispose()
    {
        if (!Engine.HasQuit)
        {
            Engine.Quit();
        }
        List<string> errors = new List<string>(Engine.Errors);
        Engine.Reset();
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(Folder, true);
        Assert.Empty(errors);
    }
}
