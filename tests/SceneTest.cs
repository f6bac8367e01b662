using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs scenes through the example host on input lines, with saved progress in a fresh temporary
/// file and the game's shared state as a new start leaves it.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly string prefs = Path.GetTempFileName();

    protected SceneTest()
    {
        PlayerPrefs.FilePath = prefs;
        NewStart();
    }

    /// <summary>The shared state as the game starts it, saved progress not yet read.</summary>
    protected static void NewStart()
    {
        GameMain.isLoaded = GameMain.alev = 0;
        GameMain.PlayerLives = 3;
        GameMain.UseSecondJoystick = 1;
        GameMain.SoundVolume = "8";
        Array.Fill(GameMain.HighScores, -1);
        Array.Clear(GameMain.LevelMedals);
        Array.Clear(GameMain.ProgressRecords);
    }

    public void Dispose() => File.Delete(prefs);

    /// <summary>The output of a run from the scene ("race 1 0" with its arguments) on the lines.</summary>
    protected static string Run(string scene, params string[] lines)
    {
        var output = new StringWriter();
        Engine.Out = output;
        Host.Run(scene.Split(' '), new StringReader(string.Join("\n", lines)));
        return output.ToString();
    }

    protected static string Text(string name) => GameObject.Find(name).GetComponent<GUIText>().text;

    protected static GUITexture Image(string name) => GameObject.Find(name).guiTexture;

    protected static Transform Place(string name) => GameObject.Find(name).transform;

    /// <summary>The output lines of one object, or of the sounds ("sound").</summary>
    protected static string[] Shown(string output, string name) => output.Split('\n').Where(l => l.StartsWith(name + " ")).ToArray();
}
