using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game afresh through the example's scenes and reads what it prints.</summary>
public abstract class GameTest : IDisposable
{
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(output);
        Program.Start();
    }

    public void Dispose() { Console.SetOut(console); }

    protected string Output { get { return output.ToString(); } }

    /// <summary>The item that the focus controller last took.</summary>
    protected string Focus { get { return Output.Substring(Output.LastIndexOf("focus: ") + 7).Split('\n')[0]; } }

    protected static void Do(params string[] lines) { foreach (string line in lines) Program.Run(line); }

    protected static GameObject Obj(string name) { return Host.Objects.First(o => o.name == name); }

    protected static T Get<T>(string name) { return Obj(name).GetComponent<T>(); }

    protected static Vector3 Pos(string name) { return Obj(name).transform.localPosition; }

    protected static bool Enabled(string name) { return Obj(name).transform.GetComponentInChildren<tk2dUIItem>().enabled; }

    /// <summary>Goes to a level (0: the main menu) the way the game does, and lets it start.</summary>
    protected static void Go(int level, GameMode.Mode mode = GameMode.Mode.normal)
    {
        GameMode.Instance.startLevel(level, mode);
        Program.Wait(0.1f);
    }

    /// <summary>Loads a level and stops before its scripts start.</summary>
    protected static void Load(int level, GameMode.Mode mode = GameMode.Mode.normal)
    {
        GameMode.Instance.startLevel(level, mode);
        Host.Frame(1f / 60f);
    }

    protected static void FullHearts(int from, int to)
    {
        for (int i = from; i <= to; i++) PlayerPrefsX.SetBoolArray("level" + i + "heartScore", new[] { true, true, true });
    }

    protected static void Finish(int hearts = 3)
    {
        for (int i = 1; i <= hearts; i++) Do("enter Heart" + i + " BoyCharacter");
        Do("enter FinishZone BoyCharacter", "enter FinishZone GirlCharacter", "wait 1");
    }
}
