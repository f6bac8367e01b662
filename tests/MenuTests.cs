/*
 * Checks the title and album menus, where stick lines move a cursor, Accel or Brake picks an
 * entry, and the last output line names the scene loaded or reports the quit. Unlock marks album
 * slots as earned and sets isLoaded to 1, so saved progress counts as already read.
 */
using UnityEngine;
using Xunit;

public class MenuTests : SceneTest
{
    // Each first frame lets the stick and Accel go, as the menu waits for that.
    [Theory]
    [InlineData("load selp", "1", "Accel")]
    [InlineData("load alb", "1", "Vertical=-1", "1", "Accel")]
    [InlineData("quit", "1", "Vertical=-1", "1", "Vertical=-1", "1", "Accel")]
    public void TitleStickAndAccelChooseStartAlbumOrQuit(string expected, params string[] lines)
    {
        Assert.EndsWith(expected, Run("tit", lines).Trim());
    }

    [Fact]
    public void TitleStickStepsBackUpAndQuitSavesTheSettings()
    {
        // Down, Down, Up lands on the album and writes no settings. The second run, Down, Down
        // then Accel, quits, and after it the file holds the starting SoundVolume of 8.
        var output = Run("tit", "1", "Vertical=-1", "1", "Vertical=-1", "1", "Vertical=1", "1", "Accel");
        Assert.EndsWith("load alb", output.Trim());
        Assert.DoesNotContain("SoundVolume", System.IO.File.ReadAllText(prefs));
        Run("tit", "1", "Vertical=-1", "1", "Vertical=-1", "1", "Accel");
        Assert.Contains("SoundVolume=8", System.IO.File.ReadAllText(prefs));
    }

    [Fact]
    public void TitleSwitchesOffASecondStickStuckAtLoadSoItMovesNothing()
    {
        // Both second-stick axes are held on the first frame, so the title turns that stick off,
        // and the later Vertical2=-1 leaves the cursor on the start entry.
        var output = Run("tit", "Vertical2=-1 Horizontal2=-1", "1", "Vertical2=-1", "1", "Accel");
        Assert.Equal(0, GameMain.UseSecondJoystick);
        Assert.EndsWith("load selp", output.Trim());
    }

    [Fact]
    public void TitleTakesTheSecondStickWhileItIsInUse()
    {
        // A second stick at 0.6 on the first frame is kept, and its full down move then steps the
        // cursor to the album.
        Assert.EndsWith("load alb", Run("tit", "Vertical2=0.6", "1", "Vertical2=-1", "1", "Accel").Trim());
    }

    // Slots 1 and 6 unlocked, the rest greyed.
    [Fact]
    public void AlbumShowsUnlockedPicturesGreysLockedOnesAndOpensTheStory()
    {
        Unlock(0, 5);
        var output = Run("alb", "1", "Accel");
        Assert.EndsWith("load ev11", output.Trim());
        Assert.Equal(1, GameMain.IsAllUnlocked);
        // Without an Accel the run stays on the album, so the shown pictures (ev) and the greyed
        // ones (eb) can be checked.
        Run("alb", "1");
        Assert.True(GameObject.Find("ev1") && !GameObject.Find("eb1") && GameObject.Find("eb2") && !GameObject.Find("ev2"));
        Assert.Equal(0.385f, Place("ev6").position.x, 3);
        Assert.Equal(0.5f, Place("ev6").position.y, 3);
    }

    [Theory]
    [InlineData("load ev22", "Horizontal=1")]
    [InlineData("load ev22", "Vertical=-1")]
    [InlineData("load tit", "Horizontal=-1")]
    [InlineData("load tit", "Horizontal=1", "1", "Horizontal=1")]
    [InlineData("load ev11", "Horizontal=1", "1", "Horizontal=1", "1", "Horizontal=1")]
    public void AlbumCursorSkipsLockedSlotsAndWrapsThroughTheBackEntry(string expected, params string[] moves)
    {
        // From slot 1, moving right reaches slot 6 (ev22), then the back entry (title), then wraps
        // to slot 1 (ev11). Moving left from slot 1 reaches the back entry, and moving down also
        // finds slot 6.
        Unlock(0, 5);
        var lines = new System.Collections.Generic.List<string> { "1" };
        lines.AddRange(moves);
        lines.AddRange(new[] { "1", "Accel" });
        Assert.EndsWith(expected, Run("alb", lines.ToArray()).Trim());
    }

    [Fact]
    public void AlbumBrakeGoesBackAndTheCursorStartsOnTheLastPictureOpened()
    {
        Unlock(0, 5);
        // alev 5 is the zero-based slot of picture 6, which is where the cursor opens.
        GameMain.alev = 5;
        Run("alb", "1");
        Assert.Equal(5, GameObject.Find("album").GetComponent<AlbumController>().Cursor);
        Assert.EndsWith("load tit", Run("alb", "1", "Brake").Trim());
    }

    static void Unlock(params int[] slots)
    {
        GameMain.isLoaded = 1;
        // A slot counts as unlocked when its record equals its AltLevels entry.
        foreach (var i in slots) GameMain.ProgressRecords[i] = GameMain.AltLevels[i];
    }
}
