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
    const float SETTLE_MAX_SECONDS = 5f;

    static bool _paused;
    static bool _left;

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
        Console.WriteLine("Commands: tap NAME, drag NAME DX DY, back, wait SECONDS, show, pause, resume, quit");
        string line;
        while (!_left && (line = Console.ReadLine()) != null)
        {
            var answer = Command(line);
            if (answer.Length > 0)
                Console.Write(answer);
        }
        Leave();
    }

    // The boot scene: the camera at the game's native resolution, the app delegate and an empty scene root
    // that the first scene switch replaces.
    public static void Boot(string saveFolder)
    {
        Engine.Reset();
        _paused = _left = false;
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;

        SceneManager.Register("MainMenu", () => new GameObject("SceneRoot").AddComponent<MainMenu>());
        SceneManager.Register("Gameplay", () => new GameObject("SceneRoot").AddComponent<Gameplay>());
        SceneManager.Register("Statistic", () => new GameObject("SceneRoot").AddComponent<Statistic>());
        SceneManager.Register("Achievements", () => new GameObject("SceneRoot").AddComponent<AllAchievements>());

        var camera = new GameObject("Camera").AddComponent<tk2dCamera>();
        camera.nativeResolutionWidth = 1080;
        camera.nativeResolutionHeight = 1920;
        camera.gameObject.AddComponent<ScreenWater>().enabled = false;
        new GameObject("SceneRoot");
        new GameObject("AppDelegate").AddComponent<AppDelegate>();
        Settle();
    }

    // One typed line; returns what it prints.
    public static string Command(string line)
    {
        var answer = Run(line);
        if (Application.IsQuitRequested && !_left)
        {
            Leave();
            answer += "the game quit\n";
        }
        return answer;
    }

    static string Run(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return "";
        var arg = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                var target = Find(arg);
                if (target == null)
                    return "nothing to tap named '" + arg + "'\n";
                if (!TouchManager.Tap(target))
                    return "'" + arg + "' does not take taps now\n";
                Settle();
                return "";
            case "drag":
                var parts = arg.Split(' ');
                float dx, dy;
                if (parts.Length < 3 || !TryNumber(parts[parts.Length - 2], out dx) || !TryNumber(parts[parts.Length - 1], out dy))
                    return "drag takes a name and pixels, e.g. drag Scroll 0 800\n";
                var name = string.Join(" ", parts.Take(parts.Length - 2));
                var dragged = Find(name);
                if (dragged == null)
                    return "nothing to drag named '" + name + "'\n";
                if (!TouchManager.Drag(dragged, new Vector2(dx, dy)))
                    return "'" + name + "' does not take a drag now\n";
                Settle();
                return "";
            case "back":
                Engine.PressKey(KeyCode.Escape);
                Settle();
                return "";
            case "wait":
                float seconds;
                if (!TryNumber(arg, out seconds) || seconds < 0)
                    return "wait takes seconds, e.g. wait 2\n";
                Engine.Run(seconds);
                return "";
            case "show":
                return Show();
            case "pause":
                if (!_paused)
                    Engine.Pause(true);
                _paused = true;
                return "";
            case "resume":
                if (_paused)
                    Engine.Pause(false);
                _paused = false;
                Settle();
                return "";
            case "quit":
                Application.Quit();
                return "";
            default:
                return "unknown command '" + words[0] + "': tap NAME, drag NAME DX DY, back, wait SECONDS, show, pause, resume, quit\n";
        }
    }

    // The game settles: a second passes, then more while it keeps touch off (an animation running), at most a few.
    static void Settle()
    {
        Engine.Run(SETTLE_SECONDS);
        for (float t = SETTLE_SECONDS; !TouchManager.Enabled && t < SETTLE_MAX_SECONDS; t += Engine.FrameStep)
            Engine.Frame();
    }

    // The app closes as on Android: it goes to the background first (the game saves there), then quits.
    static void Leave()
    {
        if (_left)
            return;
        _left = true;
        if (!_paused)
            Engine.Pause(true);
        _paused = true;
        Engine.Quit();
    }

    static bool TryNumber(string text, out float value)
    {
        return float.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value);
    }

    // NAME#k is the k-th object of that name; NAME alone the newest (topmost), else the newest whose label (a button's Label) reads NAME.
    static GameObject Find(string arg)
    {
        var tappable = TouchManager.Tappable.ToList();
        int hash = arg.LastIndexOf('#'), k;
        if (hash > 0 && int.TryParse(arg.Substring(hash + 1), out k))
        {
            var named = tappable.Where(o => o.name == arg.Substring(0, hash)).ToList();
            return k >= 1 && k <= named.Count ? named[k - 1] : null;
        }
        return tappable.LastOrDefault(o => o.name == arg) ?? tappable.LastOrDefault(o => Label(o) == arg);
    }

    static string Label(GameObject o)
    {
        var child = o.transform.FindChild("Label");
        var label = child == null ? null : child.GetComponentInChildren<uxLib.TextLabel>();
        return label == null || string.IsNullOrEmpty(label.Text) ? null : label.Text.Replace("\n", " ");
    }

    static bool OnScreen(Component c)
    {
        var p = c.transform.position;
        return p.x >= Help.TargetScreenZero.x && p.x <= Help.TargetScreenMax.x && p.y >= Help.TargetScreenZero.y && p.y <= Help.TargetScreenMax.y;
    }

    // What is on screen: the texts of the active objects (those placed outside the screen marked), the sprites
    // on screen and the names that take a tap (NAME#k where names repeat, with the text of the label on it).
    public static string Show()
    {
        var text = new StringBuilder();
        // a run of the same text under one parent (a report's crosses) is one line: "X" x8 in Police
        var lines = UnityEngine.Object.FindObjectsOfType<uxLib.TextLabel>().Where(l => !string.IsNullOrEmpty(l.Text))
            .Select(l => "  \"" + l.Text.Replace("\n", " ") + (OnScreen(l) ? "\"" : "\" (off screen)")
                + (l.transform.parent != null && l.transform.parent.parent != null ? "\0" + l.transform.parent.parent.name : ""));
        string last = null;
        int count = 0;
        foreach (var line in lines.Concat(new string[] { null }))
        {
            if (line == last)
            {
                count++;
                continue;
            }
            if (last != null)
                text.Append(count > 1 ? last.Replace("\0", " x" + count + " in ") : last.Split('\0')[0]).Append('\n');
            last = line;
            count = 1;
        }
        var sprites = UnityEngine.Object.FindObjectsOfType<tk2dBaseSprite>().Where(s => OnScreen(s) && s.color.a > 0)
            .Select(s => s.GetCurrentSpriteDef()).Where(d => d != null).GroupBy(d => d.name)
            .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key);
        text.Append("  sprites: ").Append(string.Join(", ", sprites)).Append('\n');
        var tappable = TouchManager.Tappable.ToList();
        var names = tappable.Select(o =>
        {
            var same = tappable.Where(x => x.name == o.name).ToList();
            var label = Label(o);
            return (same.Count > 1 ? o.name + "#" + (same.IndexOf(o) + 1) : o.name) + (label == null || label == o.name ? "" : " \"" + label + "\"");
        });
        text.Append("  tap: ").Append(string.Join(", ", names)).Append('\n');
        return text.ToString();
    }
}
