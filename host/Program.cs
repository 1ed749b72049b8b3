// The start: does Unity's part and no more. It builds the boot scene, registers the scenes, runs frames
// at a fixed step, turns typed lines into input and prints what is on screen and what the game logs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using TouchScript;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    const float SETTLE_SECONDS = 1f;

    public static void Main(string[] args)
    {
        var save = Environment.GetEnvironmentVariable("DICTATOR_SAVE");
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--save")
                save = args[i + 1];
        }
        if (string.IsNullOrEmpty(save))
            save = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".dictator");

        Engine.Log = Console.WriteLine;
        Boot(save);
        Console.WriteLine("Commands: tap NAME, back, wait SECONDS, show, pause, resume, quit");
        string line;
        while (!Application.IsQuitRequested && (line = Console.ReadLine()) != null)
        {
            var answer = Command(line);
            if (answer.Length > 0)
                Console.Write(answer);
        }
        if (!Application.IsQuitRequested)
            Engine.Quit();
    }

    // The boot scene: the camera at the game's native resolution, the app delegate and an empty scene root
    // that the first scene switch replaces.
    public static void Boot(string saveFolder)
    {
        Engine.Reset();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;

        SceneManager.Register("MainMenu", () => new GameObject("SceneRoot").AddComponent<MainMenu>());
        SceneManager.Register("Gameplay", () => new GameObject("SceneRoot").AddComponent<Gameplay>());
        SceneManager.Register("Statistic", () => new GameObject("SceneRoot").AddComponent<Statistic>());
        SceneManager.Register("Achievements", () => new GameObject("SceneRoot").AddComponent<AllAchievements>());

        var camera = new GameObject("Camera").AddComponent<tk2dCamera>();
        camera.nativeResolutionWidth = 1080;
        camera.nativeResolutionHeight = 1920;
        new GameObject("SceneRoot");
        new GameObject("AppDelegate").AddComponent<AppDelegate>();
        Engine.Run(SETTLE_SECONDS);
    }

    // One typed line; returns what it prints.
    public static string Command(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                var target = TouchManager.Tappable.LastOrDefault(o => o.name == arg);
                if (target == null)
                    return "nothing to tap named '" + arg + "'\n";
                if (!TouchManager.Tap(target))
                    return "'" + arg + "' does not take taps now\n";
                Engine.Run(SETTLE_SECONDS);
                return "";
            case "back":
                Engine.PressKey(KeyCode.Escape);
                Engine.Run(SETTLE_SECONDS);
                return "";
            case "wait":
                float seconds;
                if (!float.TryParse(arg, System.Globalization.NumberStyles.Float,
                        System.Globalization.CultureInfo.InvariantCulture, out seconds) || seconds < 0)
                    return "wait takes seconds, e.g. wait 2\n";
                Engine.Run(seconds);
                return "";
            case "show":
                return Show();
            case "pause":
                Engine.Pause(true);
                return "";
            case "resume":
                Engine.Pause(false);
                Engine.Run(SETTLE_SECONDS);
                return "";
            case "quit":
                Engine.Quit();
                Application.Quit();
                return "";
            default:
                return "unknown command '" + words[0] + "': tap NAME, back, wait SECONDS, show, pause, resume, quit\n";
        }
    }

    // What is on screen: the texts of the active objects and the names that take a tap.
    public static string Show()
    {
        var text = new StringBuilder();
        foreach (var label in UnityEngine.Object.FindObjectsOfType<uxLib.TextLabel>())
        {
            if (!string.IsNullOrEmpty(label.Text))
                text.Append("  \"").Append(label.Text.Replace("\n", " ")).Append("\"\n");
        }
        var names = TouchManager.Tappable.Select(o => o.name).Distinct();
        text.Append("  tap: ").Append(string.Join(", ", names)).Append('\n');
        return text.ToString();
    }
}
