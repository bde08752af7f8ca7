// The start: does the engine's part for the game. It creates the first scene's objects, gives the
// Menu and Game scenes their root objects when the game loads them, runs the frames in real time
// and passes the device's commands (standard input, one a line) to the game between frames.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Game.Managers;
using Game.UI;
using Garmerel.Network;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>The managers the code reaches through Instance and that need no data.</summary>
    static readonly Type[] Managers =
    {
        typeof(EventManager), typeof(ApiManager), typeof(UIManager), typeof(NetworkClientManager),
        typeof(TutorialManager), typeof(FacebookManager), typeof(GPGSManager), typeof(AppsFlyerManager),
        typeof(PurchaserManager), typeof(NetPool)
    };

    /// <summary>Each scene's root objects, prefabs under src/Resources/Scenes/SCENE/.</summary>
    static readonly string[] BootRoots = { "EventSystem", "SplashPanelManager", "AudioManager", "GameThreadManager" };
    static readonly string[] MenuRoots = { "EventSystem", "LeanTouch", "UIMenuController" };
    static readonly string[] GameRoots = { "EventSystem", "LeanTouch", "LevelController" };

    public static void Main()
    {
        Start();
        var commands = new BlockingCollection<string>();
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                commands.Add(line);
            commands.CompleteAdding();
        }) { IsBackground = true }.Start();

        var clock = System.Diagnostics.Stopwatch.StartNew();
        var last = 0.0;
        while (!EngineLoop.IsQuitting && !commands.IsCompleted)
        {
            string command;
            if (commands.TryTake(out command, 1000 / 60))
            {
                var output = Device.Run(command);
                if (output.Length > 0)
                    Console.WriteLine(output);
                last = clock.Elapsed.TotalSeconds;
                continue;
            }
            var now = clock.Elapsed.TotalSeconds;
            EngineLoop.Step((float)(now - last));
            last = now;
        }
    }

    /// <summary>
    /// The first scene: the managers, then the objects with data. The scenes the game loads get
    /// their roots from the registered builders.
    /// </summary>
    public static void Start()
    {
        SceneManager.Register("Menu", () => CreateRoots("Menu", MenuRoots));
        SceneManager.Register("Game", () => CreateRoots("Game", GameRoots));
        foreach (var manager in Managers)
            new GameObject(manager.Name).AddComponent(manager);
        CreateRoots("Boot", BootRoots);
    }

    static void CreateRoots(string scene, string[] roots)
    {
        foreach (var root in roots)
        {
            var instance = (GameObject)UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene + "/" + root));
            instance.name = root;
        }
    }
}
