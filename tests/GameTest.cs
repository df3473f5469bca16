/*
 * Base class for the game's xUnit tests. Its constructor resets the Engine, deletes the save file
 * and captures console output. Tests then feed command scripts to Example.Run through Play and
 * check printed lines and scene objects.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew, from an empty save, and feeds the start's own command reading.
public abstract class GameTest
{
    protected const string Ingame = "click StartIngameScene.loadIngameScene";
    protected static readonly string SaveFile = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    /// <summary>
    /// Holds every line printed since the test began, so Printed counts add up across all Play
    /// calls in one test.
    /// </summary>
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Engine.Reset();
        File.Delete(SaveFile);
        // Console output is shared by the whole process, which is why test parallelization is
        // disabled for the assembly.
        Console.SetOut(output);
    }

    /// <summary>
    /// Commands are joined with newlines into one script; Play() with no commands still runs
    /// Example.Run on an empty reader.
    /// </summary>
    protected void Play(params string[] commands) { Example.Run(new StringReader(string.Join("\n", commands))); }

    /// <summary>
    /// Trailing whitespace is trimmed so that a stray carriage return still matches.
    /// </summary>
    protected int Printed(string line) { return output.ToString().Split('\n').Count(l => l.TrimEnd() == line); }

    protected int Tracks() { return Enumerable.Range(0, 4).Sum(i => Printed("AudioSource plays music" + i)); }

    protected static GameObject Find(string name) { return GameObject.Find(name); }

    protected static Text TextOf(string name) { return Find(name).GetComponent<Text>(); }

    protected static TextMesh Popup(string name) { return Find(name).GetComponent<TextMesh>(); }

    protected static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

    protected static int Score { get { return GameMaster.gm.getCurrentScore(); } }

    protected static Color Rgb(int r, int g, int b) { return new Color(r / 255f, g / 255f, b / 255f); }
}
