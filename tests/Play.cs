// Test helper: starts the Game scene as the example host does, in a save folder of the test run's
// own, and drives it through the host's commands as a player would.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using talbelio;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    static readonly TextWriter console = Console.Out;
    public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "cat-runner-tests-" + Environment.ProcessId);
    readonly StringWriter output = new StringWriter();

    static Play()
    {
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        GameScene.Register();
    }

    protected Play()
    {
        Console.SetOut(output);
        CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
    }

    public void Dispose() => Console.SetOut(console);

    /// <summary>Stores a plain game at the level and points given, then starts the app.</summary>
    protected void Start(int level = 1, int cp = 0, int seed = 1, bool consent = false)
    {
        GameData.SetInt("clearLv", level);
        GameData.SetInt("cp", cp);
        GameData.SetInt("reviewLv", 0);
        GameData.SetInt("spId", 0);
        GameData.SetInt("scId", 1);
        for (int i = 2; i < 7; i++) GameData.SetBool("unlockedCharaId" + i, false);
        GameData.SetBool("NoAds", false);
        DataManager.IsNoAds = false;
        GameData.SetBool("Gdpr", consent);
        DataManager.IsGdpr = consent;
        if (!DataManager.IsSe) DataManager.ToggleSettingEnabled(DataManager.Setting.Se);
        if (!DataManager.IsBgm) DataManager.ToggleSettingEnabled(DataManager.Setting.Bgm);
        if (!DataManager.IsVibe) DataManager.ToggleSettingEnabled(DataManager.Setting.Vibe);
        UnityEngine.Random.InitState(seed);
        Engine.Start("Game");
        Engine.Run(0.1f);
    }

    protected static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Execute(c);
    }

    /// <summary>Runs frames until the condition holds, at most the seconds given.</summary>
    protected static bool WaitFor(Func<bool> condition, float seconds = 40)
    {
        for (int i = 0; i < seconds * 60; i++)
        {
            if (condition()) return true;
            Engine.Step();
        }
        return condition();
    }

    protected static GameObject Find(string name) => Host.Find(name);
    protected static string Text(string name) => Find(name).GetComponent<Text>().text;
    protected static bool Shown(string name) => Find(name) is GameObject go && go.activeInHierarchy;
    protected static T Get<T>() where T : UnityEngine.Object => (T)UnityEngine.Object.FindObjectOfType(typeof(T));
    protected static GameController Game => Get<GameController>();
    protected static Player Player => Game.Player;

    /// <summary>What the game printed so far: sounds, URLs and what the services received.</summary>
    protected string Output => output.ToString();
    protected int Count(string line) => Regex.Matches(Output, "^" + Regex.Escape(line), RegexOptions.Multiline).Count;

    /// <summary>Starts a level whose course puts a barricade in the way, and runs straight into it.</summary>
    protected void RunIntoABarricade()
    {
        Start(level: 12, seed: 3);
        Do("tap 540 1000");
        Assert.True(WaitFor(() => Game.GameStatus.IsGameOver, 10));
    }

    /// <summary>Plays from the tap to the result, running straight ahead.</summary>
    protected static void PlayToResult()
    {
        Do("tap 540 1000");
        Assert.True(WaitFor(() => Game.GameStatus.IsResult && Shown("TapToStart"), 60));
    }
}
