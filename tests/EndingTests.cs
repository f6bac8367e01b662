/*
 * Drives the ending scenes and the final scene through Run on input lines, then checks the printed
 * lines and the objects left behind. In an input line, a leading number runs that many frames at
 * 60 a second, and "show" prints object lines for each of those frames. Heights reads one float
 * from each shown line of an object. Text, Image and Place look objects up once the run has ended.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EndingTests : SceneTest
{
    /// <summary>
    /// Splits each shown line on ", " and parses the second field with the invariant culture, so a
    /// comma decimal separator in the current culture cannot break the parse.
    /// </summary>
    static float[] Heights(string output, string name) =>
        Shown(output, name).Select(l => float.Parse(l.Split(", ")[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();

    // Ending 2 after its end time at 58 s.
    [Fact]
    public void EndingTwoRisesWithItsFloatingBallsAndShowsTheEnd()
    {
        // 3480 frames reach the 58 s end time, and the two shows are 300 frames (5 s) apart.
        var output = Run("end2", "3480", "show", "300", "show");
        var balls = Heights(output, "bal(Clone)");
        // 40 lines from two shows means 20 balls each, and the first 20 come from the earlier
        // show, so the later average must exceed the earlier one by more than 5.
        Assert.Equal(40, balls.Length);
        Assert.True(balls.Skip(20).Average() > balls.Take(20).Average() + 5);
        Assert.True(Place("chr").position.y > 14);
        Assert.Equal("THE END", Text("txtMes"));
    }

    [Fact]
    public void EndingOneDrivesOnWithItsShadowAndCameraBehind()
    {
        Run("end1", "60");
        var chr = Place("chr").position;
        Assert.Equal(25, chr.z, 2);
        Assert.Equal((chr.x, -0.9f, chr.z), (Place("shadow1").position.x, Place("shadow1").position.y, Place("shadow1").position.z));
        Assert.Null(GameObject.Find("shadow2"));
        // The expected z is 25 - 5·cos 20° + 1.7·sin 20°, about 25 - 4.70 + 0.58 = 20.88, checked
        // to two decimals.
        Assert.Equal(25 - 5 * System.MathF.Cos(20 * System.MathF.PI / 180) + 1.7f * System.MathF.Sin(20 * System.MathF.PI / 180),
            Place("camera").position.z, 2);
        Assert.Equal("", Text("txtMes"));
    }

    [Fact]
    public void EndingThreeFloatsWithItsHeadingTurningBackToZero()
    {
        var output = Run("end3", "2900", "3 show", "150");
        // Each chr line carries "turn (0.00, y, ...)", and this keeps the y angle from each line.
        var yaw = Shown(output, "chr").Select(l => float.Parse(l.Split("turn (0.00, ")[1].Split(",")[0], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
        Assert.Equal(1, endCtrl.Phase3State);
        // Consecutive frames of "3 show" differ by 80/60, about 1.33°, which is a turn of 80° a
        // second with the heading falling; 150 frames later it sits at 0.
        Assert.Equal(80 / 60f, yaw[0] - yaw[1], 1);
        Assert.Equal(80 / 60f, yaw[1] - yaw[2], 1);
        Assert.Equal(0, Place("chr").eulerAngles.y);
    }

    [Fact]
    public void EndingThreePointsJitterBothWaysWithoutDrifting()
    {
        Run("end3", "180");
        var point = Place("pnt").position;
        // After 3 s the point is still within 0.7 of the y axis in the x-z plane.
        Assert.True(System.MathF.Sqrt(point.x * point.x + point.z * point.z) < 0.7f);
    }

    [Theory]
    [InlineData(true, "load final")]
    [InlineData(false, "load tit")]
    public void TheEndGoesToTheFinalOnlyOnceEachCharactersLastStageHasARecord(bool lastRecord, string expected)
    {
        // The record key is HighScores plus 12 × (character - 1) + stage, so 11, 23 and 35 are
        // stage 11 of characters 1, 2 and 3.
        PlayerPrefs.SetInt("HighScores11", 5000);
        PlayerPrefs.SetInt("HighScores23", 5000);
        if (lastRecord) PlayerPrefs.SetInt("HighScores35", 5000);
        var output = Run("end3", "3180", "Accel", "Accel");
        // Exactly one load line names end3, so the two Accel frames do not reload the ending, and
        // the last line is the scene that follows it.
        Assert.Single(Shown(output, "load"), l => l.Contains("end3"));
        Assert.EndsWith(expected, output.Trim());
    }

    [Fact]
    public void FadeInKeepsItsFirstImageUntilFadeOutClearsIt()
    {
        // The alpha of image 2 climbs 0.05 over the 30 frames between its two shows. FadeIn:3,
        // sent while image 2 is still fading, leaves image 3 at alpha 0. FadeOut over the next 600
        // frames returns both image 2 and ImageTarget to 0.
        var output = Run("end1", "60 send:chr:FadeIn:2", "show", "30 send:chr:FadeIn:3", "show", "600 send:chr:FadeOut");
        Assert.Contains("alpha 0.10", Shown(output, "img2")[0]);
        Assert.Contains("alpha 0.15", Shown(output, "img2")[1]);
        Assert.Contains("alpha 0.00", Shown(output, "img3")[1]);
        Assert.Equal((0, 0f), (GameObject.Find("chr").GetComponent<endCtrl>().ImageTarget, Image("img2").color.a));
    }

    [Fact]
    public void FinalBlinksFadesPanelsOnTheTimelineAndLeavesAfterSixtySeconds()
    {
        var output = Run("final", "300 show", "1860", "show", "Accel", "1500", "show", "Accel");
        foreach (var c in new[] { 1, 2, 3 })
        {
            // Keeps the first five characters of each texture name: a layer must show more than
            // one frame, and every frame must belong to that layer's anm set.
            var frames = Shown(output, "txLay" + c).Select(l => l.Split("texture ")[1].Substring(0, 5)).Distinct().ToList();
            Assert.True(frames.Count > 1 && frames.All(f => f.StartsWith("anm" + c)));
        }
        Assert.Contains("alpha 0.30", Shown(output, "img1")[300]);
        Assert.Contains("alpha 0.00", Shown(output, "img1").Last());
        Assert.Contains("alpha 0.50", Shown(output, "img2").Last());
        Assert.Equal(2, Shown(output, "load").Length);
        Assert.EndsWith("load tit", output.Trim());
    }

    [Fact]
    public void KeyMHidesTheCharacters()
    {
        Run("final", "5", "key:m");
        // Key m clears layers 1 to 3 and leaves layer 0 at alpha 0.5.
        Assert.Equal(new[] { 0f, 0f, 0f, 0.5f }, new[] { 1, 2, 3, 0 }.Select(i => Image("txLay" + i).color.a));
    }
}
