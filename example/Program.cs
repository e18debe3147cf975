using System;
using System.Globalization;
using System.Linq;
using InControl;
using UnityEngine;

/// <summary>
/// The start: does Unity's part. It loads scene 0, runs frames of 1/60 s, and turns the commands on
/// standard input, one a line, into touches, keys, pad presses and triggers.
/// </summary>
public static class Program
{
    const float FrameTime = 1f / 60f;

    /// <summary>The prefs, kept between runs in the working directory, as Unity keeps them on disk.</summary>
    const string PrefsFile = "prefs.json";

    public static void Main()
    {
        Start(PrefsFile);
        for (string line; (line = Console.ReadLine()) != null;) Run(line);
        Host.SavePrefs(PrefsFile);
    }

    /// <summary>A fresh start from scene 0, which opens the main menu; the prefs come from the file where
    /// one is given and exists.</summary>
    public static void Start(string prefsFile = null)
    {
        Host.BuildScene = Scenes.Build;
        Host.Begin(0);
        if (prefsFile != null) Host.LoadPrefs(prefsFile);
        Wait(1f);
    }

    public static void Wait(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Host.Frame(FrameTime);
    }

    /// <summary>Runs one command; an input runs one frame after it, and one more where that frame
    /// loaded a scene, so that its scripts start.</summary>
    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string Arg(int i) { return i < words.Length ? words[i] : throw new ArgumentException("missing argument"); }
        try
        {
            switch (words[0])
            {
                case "wait": Wait(float.Parse(Arg(1), CultureInfo.InvariantCulture)); return;
                case "show": Console.WriteLine(Show(Arg(1))); return;
                case "click": Item(Arg(1)).SimulateClick(); break;
                case "hold": Item(Arg(1)).SimulateDown(); break;
                case "release": Item(Arg(1)).SimulateUp(); break;
                case "key": Host.PressKey(Enum.Parse<KeyCode>(Arg(1))); break;
                case "pad": InputManager.ActiveDevice.GetControl(Enum.Parse<InputControlType>(Arg(1))).Press(); break;
                case "enter": Touch(Arg(1), Arg(2), "OnTriggerEnter2D"); break;
                case "exit": Touch(Arg(1), Arg(2), "OnTriggerExit2D"); break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
            if (Host.Frame(FrameTime)) Host.Frame(FrameTime);
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + e.Message);
        }
    }

    /// <summary>The physics' part: OBJECT's collider enters or leaves TRIGGER.</summary>
    static void Touch(string trigger, string other, string message)
    {
        Collider2D collider = Find(other).transform.GetComponentInChildren<Collider2D>();
        if (collider == null) throw new ArgumentException(other + " has no collider");
        Find(trigger).SendMessage(message, collider);
    }

    static GameObject Find(string name)
    {
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    static tk2dUIItem Item(string name)
    {
        return Find(name).transform.GetComponentInChildren<tk2dUIItem>() ?? throw new ArgumentException(name + " has no item");
    }

    static string Show(string name)
    {
        GameObject go = Host.Objects.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
        string shown = name + ": " + (go.activeInHierarchy ? "active" : "inactive") + " at " + go.transform.position
            + ", rotation " + go.transform.localRotation.eulerAngles + ", scale " + go.transform.localScale;
        if (go.GetComponent<tk2dTextMesh>() is tk2dTextMesh text) shown += ", text \"" + text.text + "\"";
        if (go.GetComponent<tk2dSprite>() is tk2dSprite sprite) shown += ", colour " + sprite.color;
        if (go.GetComponent<tk2dUIItem>() is tk2dUIItem item) shown += ", item " + (item.enabled ? "enabled" : "disabled");
        return shown;
    }
}
