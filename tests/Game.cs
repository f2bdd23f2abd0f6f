using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays the example's scenes through the host's commands.</summary>
static class Game
{
    /// <summary>Loads the scene as the start builds it, then places what the test moves, and runs its first frame.</summary>
    public static void Load(int scene, params string[] moves)
    {
        // Same order as Program.Main: register the scenes, then load.
        Scenes.Register();
        // Tests pause time (timeScale 0), and that value is static, so every load starts again
        // from 1.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        // Before the first frame, so Start already sees the moved objects.
        Do(moves);
        Engine.Run(Engine.step);
    }

    public static void Do(params string[] commands)
    {
        foreach (string command in commands) Program.Host(command);
    }

    /// <summary>What the game prints while the action runs.</summary>
    public static string Output(Action action)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        // The console is restored even if the action throws; otherwise later output would go to a
        // dropped writer.
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// Through GameObject.Find, so this works only for active objects.
    /// </summary>
    public static T Get<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }
    public static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }
}
