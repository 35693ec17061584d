using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does the host's part for the scripts in src/: the input settings, the scene and its prefabs, with
/// blank named placeholders for art and sound, and the frame loop: each line of standard input is one
/// frame and its words are the keys held in it; after each frame one line tells what is on screen.
/// </summary>
public static class Program
{
    static GameObject teachers;
    static GameObject students;

    public static void Main()
    {
        Load();
        string line;
        for (int frame = 1; !Application.quitting && (line = Console.ReadLine()) != null; frame++)
        {
            Engine.Frame(line.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            Console.WriteLine(frame + " " + Show());
        }
    }

    /// <summary>
    /// Sets the input, makes the prefabs once, as assets, and loads the scene in the next frame.
    /// </summary>
    public static void Load()
    {
        Input.buttons = new Dictionary<string, string>
        {
            ["Esc"] = "esc", ["Space"] = "space",
            ["SplitY"] = "y", ["SplitU"] = "u", ["SplitI"] = "i", ["SplitH"] = "h", ["SplitJ"] = "j", ["SplitK"] = "k",
            ["Split1"] = "1", ["Split2"] = "2", ["Split3"] = "3", ["Split4"] = "4", ["Split5"] = "5", ["Split6"] = "6",
        };
        Input.axes = new Dictionary<string, (string, string)>
        {
            ["Horizontal1"] = ("a", "d"), ["Vertical1"] = ("s", "w"),
            ["Horizontal2"] = ("left", "right"), ["Vertical2"] = ("down", "up"),
        };
        teachers ??= Prefab("Player1", "teacher");
        students ??= Prefab("Player2", "student");
        SceneManager.build = Build;
        SceneManager.LoadScene("Game");
    }

    static void Build(string sceneName)
    {
        var manager = new GameObject("Manager").AddComponent<Manager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager.player1List = Enumerable.Repeat(teachers, 6).ToArray();
        manager.player2List = Enumerable.Repeat(students, 6).ToArray();
        manager.player1StartPos = new[] { Place("teachers start", -5) };
        manager.player2StartPos = new[] { Place("students start", 5) };
        manager.startScreen = new GameObject("start screen");
        manager.startScreen.AddComponent<SpriteRenderer>();
        manager.startScreen.AddComponent<StartScreen>();
        manager.startScreen.AddComponent<RemoveStartScreen>();
        manager.studentsWin = new Sprite { name = "studentsWin" };
        manager.teachersWin = new Sprite { name = "teachersWin" };
        manager.start = new Sprite { name = "start" };
        manager.introEnd = new AudioClip { name = "introEnd" };
        manager.inGame = new AudioClip { name = "inGame" };
    }

    static Transform Place(string name, float x)
    {
        var place = new GameObject(name).transform;
        place.position = new Vector3(x, 0, 0);
        return place;
    }

    static GameObject Prefab(string tag, string team)
    {
        var circle = new GameObject(team) { tag = tag };
        circle.AddComponent<Rigidbody>();
        circle.AddComponent<AudioSource>();
        var movement = circle.AddComponent<Movement>();
        movement.idle = Blanks<Sprite>(team + "Idle", 6);
        movement.action = Blanks<Sprite>(team + "Action", 6);
        movement.splitList = Blanks<AudioClip>(team + "Split", 4);
        movement.growList = Blanks<AudioClip>(team + "Grow", 4);
        movement.switchList = Blanks<AudioClip>(team + "Switch", 4);
        movement.sizeCurve = new AnimationCurve(new Keyframe(0, 1), new Keyframe(69, 3));
        movement.speedCurve = new AnimationCurve(new Keyframe(0, 10), new Keyframe(69, 5));
        var shown = new GameObject(team + " sprite");
        shown.AddComponent<SpriteRenderer>();
        shown.transform.parent = circle.transform;
        return circle;
    }

    static T[] Blanks<T>(string name, int count) where T : UnityEngine.Object, new()
    {
        return Enumerable.Range(1, count).Select(i => new T { name = name + i }).ToArray();
    }

    /// <summary>
    /// The start screen's sprite and whether it shows, then each visible circle: tag, number,
    /// whether it is steered, position, size and shown sprite.
    /// </summary>
    public static string Show()
    {
        var screen = GameObject.Find("start screen").GetComponent<SpriteRenderer>();
        var line = (screen.sprite?.name ?? "none") + (screen.enabled ? " shown" : " hidden");
        foreach (var circle in GameObject.FindGameObjectsWithTag("Player1").Concat(GameObject.FindGameObjectsWithTag("Player2")))
        {
            var movement = circle.GetComponent<Movement>();
            var sprite = circle.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer>().sprite;
            line += $" | {circle.tag} {movement.circleObject} {(movement.active ? "steered" : "free")} {circle.transform.position} {movement.size.x:F2} {sprite?.name}";
        }
        return line;
    }
}
