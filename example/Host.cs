// The example host: loads the Game scene, runs frames, and turns typed commands into touches,
// button presses and the app going to the background, as the Unity engine would on a phone.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static float fingerX, fingerY;

    public static int Main(string[] args)
    {
        int at = Array.IndexOf(args, "--seed");
        if (at >= 0) UnityEngine.Random.InitState(int.Parse(args[at + 1]));
        GameScene.Register();
        Engine.Start(AppScene.Game.ToString());
        Engine.Step(); // the first frame is drawn before the player can touch anything
        string line;
        while ((line = Console.ReadLine()) != null) Execute(line);
        return 0;
    }

    /// <summary>The first shown object of that name, else any of that name.</summary>
    public static GameObject Find(string name)
    {
        GameObject[] all = Engine.SceneObjects().Where(o => o.name == name).ToArray();
        return all.FirstOrDefault(o => o.activeInHierarchy) ?? all.FirstOrDefault();
    }

    public static void Execute(string command)
    {
        string[] w = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        Console.WriteLine("> " + command);
        Func<int, float> num = i => float.Parse(w[i], CultureInfo.InvariantCulture);
        switch (w[0])
        {
            case "wait": Engine.Run(num(1)); break;
            case "touch": Finger(TouchPhase.Began, num(1), num(2)); break;
            case "move": Finger(TouchPhase.Moved, num(1), num(2)); break;
            case "release": Finger(TouchPhase.Ended, fingerX, fingerY); break;
            case "tap":
                Finger(TouchPhase.Began, num(1), num(2));
                Finger(TouchPhase.Ended, fingerX, fingerY);
                break;
            case "click": Click(w[1]); break;
            case "pause": Engine.Pause(true); break;
            case "resume": Engine.Pause(false); break;
            case "screen": Screen(); break;
            default: Console.WriteLine("unknown command: " + w[0]); break;
        }
    }

    static void Finger(TouchPhase phase, float x, float y)
    {
        fingerX = x;
        fingerY = y;
        Engine.Finger(phase, x, y);
    }

    /// <summary>Presses a button only if it is shown and enabled, then runs that frame.</summary>
    static void Click(string name)
    {
        GameObject go = Find(name);
        Button button = go == null ? null : go.GetComponent<Button>();
        if (button == null || !go.activeInHierarchy || !button.enabled)
        {
            Console.WriteLine("can't press " + name);
            return;
        }
        button.onClick.Invoke();
        Engine.Step();
    }

    static void Screen()
    {
        foreach (GameObject go in Engine.SceneObjects())
        {
            Text text = go.GetComponent<Text>();
            if (text != null && go.activeInHierarchy && text.text != "")
                Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " "));
        }
        GameObject player = GameObject.FindWithTag("Player");
        if (player != null) Console.WriteLine("  player at " + player.transform.position);
    }
}
