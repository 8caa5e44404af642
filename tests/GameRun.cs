// Drives the game's start as a user's commands would: the host's scene builders and runner, with a
// fresh PlayerPrefs file, the printed output captured.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class GameRun : IDisposable
{
    readonly TextWriter console = Console.Out;
    public readonly StringWriter Out = new StringWriter();
    public readonly string Prefs = Path.GetTempFileName();

    // prefs: saved values to start with, as key=value lines.
    public GameRun(string prefs = "")
    {
        File.WriteAllText(Prefs, prefs);
        Console.SetOut(Out);
        Host.Boot(Prefs);
        Host.Frames(1);
    }

    public GameRun Do(params string[] commands)
    {
        foreach (string c in commands) Host.Command(c);
        return this;
    }

    public string Show() { return Host.Show(); }

    public static GameObject Find(string name) { return Runner.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy); }

    public static T Get<T>(string name) { return Runner.Objects().First(g => g.name == name).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        File.Delete(Prefs);
        Assert.Empty(Runner.errors);
    }
}
