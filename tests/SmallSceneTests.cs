/*
 * Covers two small example scenes, a box and sphere collision and a clickable button. Also checks
 * that records, medals, unlocked pictures and the volume come back when a fresh start reads the
 * preferences file again.
 */
using UnityEngine;
using Xunit;

public class SmallSceneTests : SceneTest
{
    [Fact]
    public void TheSphereIsPushedAndKnockedBackWhenItHitsTheBox()
    {
        Run("box", "30");
        Assert.True(Place("sphere").position.x > 0.4f);
        // After the collision event, "Hit!!" is printed and the sphere ends left of -0.4 and above
        // 3.
        var output = Run("box", "collide:box:sphere", "30");
        Assert.Contains("Hit!!", output);
        Assert.True(Place("sphere").position.x < -0.4f && Place("sphere").position.y > 3);
    }

    [Fact]
    public void AClickOnTheButtonPrintsItsMessage()
    {
        // A click at (50, 30) falls on the button, while (50, 60) and (120, 30) miss it.
        Assert.Contains("You clicked the button.", Run("gui", "click:50,30"));
        Assert.DoesNotContain("You clicked", Run("gui", "click:50,60", "click:120,30"));
    }

    [Fact]
    public void RecordsMedalsPicturesAndVolumeSurviveARestart()
    {
        System.IO.File.WriteAllText(prefs, "SoundVolume=5");
        const string gates = "enter:nlship2:lap1 enter:nlship2:lap2 enter:nlship2:lap3";
        Run("race 2 5", "91", gates, gates, gates);
        // Character 2, stage 5 stores its record at index 12 × 1 + 5 = 17.
        var record = GameMain.HighScores[12 + 5];
        // NewStart clears the shared state, and setting FilePath drops the cached values, so the
        // file is read afresh.
        NewStart();
        PlayerPrefs.FilePath = prefs;
        // Down then Accel opens the album, which reads back the saved progress.
        Run("tit", "1", "Vertical=-1", "1", "Accel", "1");
        Assert.Equal((record, 6, "5"), (GameMain.HighScores[17], GameMain.LevelMedals[1], GameMain.SoundVolume));
        Assert.True(GameObject.Find("ev6") && !GameObject.Find("ev5"));
    }
}
