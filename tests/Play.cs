// Test helper: starts the game through the host's own scene builders, with the prefs in a file of
// the tests' own, and plays it through the host's commands and Engine.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");

    /// <summary>A first start: no prefs, the ad stand-in's fill, the scenes built, run to the menu.</summary>
    public static void Start(float seconds = 3f, bool fill = true) => Boot(false, seconds, fill);

    /// <summary>The program started again: the prefs of the last run are kept.</summary>
    public static void Restart(float seconds = 3f) => Boot(true, seconds, true);

    static void Boot(bool keepPrefs, float seconds, bool fill)
    {
        Environment.SetEnvironmentVariable("PLAYER_PREFS", PrefsFile);
        Engine.Reset();
        if (!keepPrefs)
            PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(1);
        ADHelper.fill = fill;
        Scenes.Register();
        SceneManager.LoadScene("Main");
        Engine.Run(seconds);
    }

    /// <summary>From the menu: both cars of the first platform, until the second platform takes input.</summary>
    public static readonly string[] FirstPlatform = { "tap", "wait 0.5", "tap", "wait 5.55" };

    /// <summary>From the menu: the first platform, then a car into the second platform's crossing train.</summary>
    public static readonly string[] Crash = { "tap", "wait 0.5", "tap", "wait 10", "tap", "wait 2" };

    /// <summary>From the menu: every platform of the first level, each burst while its train is away.</summary>
    public static readonly string[] Win = { "tap", "wait 0.5", "tap", "wait 5.55", "hold 0.9", "wait 4.65", "hold 1.6", "wait 4.35", "hold 2.2", "wait 3.5" };

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Program.Command(c);
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static BoardManager.Board Board => BoardManager.Instance.CurrentBoard;

    public static Car[] Cars => CarsCannon.Instance.GetComponentsInChildren<Car>(true);

    /// <summary>Runs frame by frame until the condition holds, at most the given seconds.</summary>
    public static void Until(Func<bool> condition, float seconds = 10f)
    {
        for (int i = 0; i < seconds * 60 && !condition(); i++)
            Engine.Step();
        Assert.True(condition());
    }

    public static bool Active(string name) => GameObject.Find(name) != null;

    public static LevelPlatform Platform(int index) => Find<ScenePrefabsManager>().levelPlatforms[index];

    /// <summary>The text of the named Text on the named board, active or not.</summary>
    public static string Text(string board, string name)
    {
        foreach (var t in GameObject.Find("Canvas").transform.Find(board).GetComponentsInChildren<UnityEngine.UI.Text>(true))
            if (t.name == name)
                return t.text;
        throw new ArgumentException(name);
    }
}
