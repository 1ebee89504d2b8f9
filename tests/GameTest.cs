using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test gets a fresh world, a temporary PlayerPrefs file and the console captured.</summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Out = new StringWriter(), Log = new StringWriter();
    readonly TextWriter m_out = Console.Out, m_log = Console.Error;
    protected readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

    protected GameTest()
    {
        Engine.PlayerPrefsFile = PrefsFile;
        UnityEngine.Random.InitState(7);
        Console.SetOut(Out);
        Console.SetError(Log);
    }

    public void Dispose()
    {
        Console.SetOut(m_out);
        Console.SetError(m_log);
        File.Delete(PrefsFile);
        Environment.SetEnvironmentVariable("REMOTE_CONFIG_FILE", null);
    }

    /// <summary>Starts the game and waits for the main menu; a returning player has done the tutorial.</summary>
    protected void Boot(bool firstRun = false, int coins = 0)
    {
        if (!firstRun) PlayerPrefs.SetInt("totorial", 0);
        if (coins > 0) PlayerPrefs.SetInt("coin", coins);
        Host.Start();
        Run("wait 6");
    }

    /// <summary>Boots, presses play and waits until the first opponent is up.</summary>
    protected void Play(int coins = 0)
    {
        Boot(coins: coins);
        Run("click play", "wait 2");
    }

    protected void Run(params string[] lines) { foreach (var line in lines) Host.Run(line); }

    protected static string Screen { get { return Host.Screen(); } }
    protected static PlayerProfile Profile { get { return PlayerProfile.Instance; } }
    protected static GameController Game { get { return GameController.Instance; } }
    protected static GameObject Live(string name) { return Engine.Objects.FirstOrDefault(o => o.name == name); }
    protected static string Panel(string name) { return Screen.Split('\n').FirstOrDefault(l => l.Split(' ', ':')[0] == name) ?? ""; }
    protected int Count(string text, string what) { return (text.Length - text.Replace(what, "").Length) / what.Length; }
}
