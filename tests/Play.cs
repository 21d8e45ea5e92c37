// Test helper: starts the game through the host's own scene builders and start command, with its
// prefs in a file of the test's own, and plays it through Engine.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    /// <summary>A fresh start: new prefs file unless one is given, the scenes built, run to the menu.</summary>
    public static string Start(string prefs = null, float seconds = 3f, int seed = 1)
    {
        prefs ??= Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
        Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        ADHelper.fill = true;
        Scenes.Register();
        SceneManager.LoadScene("Main");
        Engine.Run(seconds);
        return prefs;
    }

    public static void Do(params string[] commands)
    {
        foreach (string c in commands)
            Program.Command(c);
    }

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static BoardManager.Board Board => BoardManager.Instance.CurrentBoard;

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
