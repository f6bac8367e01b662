/*
 * Plays race scenes ("race c s", for character c and zero-based stage s) from input lines that
 * hold buttons, set axes, or fire enter, stay and hit events on named objects. Each run then
 * checks the HUD texts, the ship's motion, and the shared GameMain and PlayerController state.
 * Gates is one lap's three gates in order. Ship fetches the controller of the first character's
 * ship.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests : SceneTest
{
    // The race starts on frame 91, after STAGE n has shown for 1.5 s.
    const string Start = "91";
    const string Gates = "enter:nlship1:lap1 enter:nlship1:lap2 enter:nlship1:lap3";

    static PlayerController Ship => GameObject.Find("nlship1").GetComponent<PlayerController>();

    [Fact]
    public void RaceShowsTheStageThenTheHudKeepingOnlyTheChosenShipAndFollowingIt()
    {
        // 150 frames in all, with the race starting on frame 91, put the clock at 0:00.98.
        var output = Run("race 2 4", "show", "89", "60 Accel");
        // Stage argument 4 is displayed as STAGE 5.
        Assert.Contains("text \"STAGE 5\"", Shown(output, "txtMes")[0]);
        Assert.Equal(("1:40.00", "3", "1/3", "", "0:00.98", " 38"),
            (Text("txtLimit"), Text("txtGpw"), Text("txtLap"), Text("txtMes"), Text("txtTime"), Text("txtSpeed")));
        Assert.Equal(100, Image("txPw").pixelInset.width);
        // Only the chosen ship and its shadow remain.
        Assert.False(GameObject.Find("nlship1") || GameObject.Find("nlship3") || GameObject.Find("shadow1") || GameObject.Find("shadow3"));
        var ship = Place("nlship2").position;
        Assert.Equal((ship.x, -0.9f, ship.z), (Place("shadow2").position.x, Place("shadow2").position.y, Place("shadow2").position.z));
        Assert.Equal(ship.z + 30, Place("snow1").position.z, 3);
        Assert.Equal(ship.z + 60, Place("snow2").position.z, 3);
        Assert.True(Place("cam").position.z < ship.z && Place("cam").position.y > 1);
        Assert.Equal(210, Place("wrp").eulerAngles.y, 1);
        Assert.Contains("sound se20 at 0.64", output);
        // A ship pitched and turned, as on a slope in a bend: the camera takes both, with no roll.
        Place("nlship2").eulerAngles = new Vector3(10, 90, 0);
        // One more frame with no input lets the camera follow the new angles. The forward (0.866,
        // -0.5) is cos 30° and -sin 30° at a yaw of 90°, which is the ship's 10° pitch plus 20°
        // more.
        Engine.Frame([], true);
        Assert.Equal(0.866f, Place("cam").forward.x, 3);
        Assert.Equal(-0.5f, Place("cam").forward.y, 3);
        Assert.Equal(0f, Place("cam").up.z, 3);
    }

    [Fact]
    public void DrivingSteersAcceleratesBrakesCoastsAndReverses()
    {
        // 60 frames of Accel give a speed of 0.5, a gain of 0.5 a second, and steering right for
        // that second gives a yaw of 80.
        Run("race 1 0", Start, "60 Accel Horizontal=1");
        Assert.Equal(80, Place("nlship1").eulerAngles.y, 1);
        Assert.Equal(0.5f, PlayerController.Speed, 3);
        Assert.True(Place("nlship1").position.x > 0);
        // Braking 30 frames from 0.5 leaves 0.125, a loss of 0.375 in half a second, while
        // coasting 60 frames leaves 0.4, a loss of 0.1 a second.
        Run("race 1 0", Start, "60 Accel", "30 Brake");
        Assert.Equal(0.125f, PlayerController.Speed, 3);
        Run("race 1 0", Start, "60 Accel", "60");
        Assert.Equal(0.4f, PlayerController.Speed, 3);
        // Braking from rest for two seconds reverses to -1, and half a second of coasting takes
        // back 0.05, at the same 0.1 a second.
        Run("race 1 0", Start, "120 Brake Horizontal=-1", "30");
        Assert.Equal(-1f + 0.05f, PlayerController.Speed, 3);
        Assert.Equal(120, Place("nlship1").eulerAngles.y, 1);
    }

    [Fact]
    public void DashLiftsTheTopSpeedCapUntilSpeedFallsBack()
    {
        // 29 frames after a dash the speed is 1.55, above 1. After 120 frames isDash has cleared
        // and Accel holds the speed at 1.
        Run("race 1 0", Start, "enter:nlship1:dash", "29 Accel");
        Assert.Equal(1.8f - 0.25f, PlayerController.Speed, 3);
        Run("race 1 0", Start, "enter:nlship1:dash", "120 Accel");
        Assert.Equal((0, 1f), (Ship.isDash, PlayerController.Speed));
    }

    [Fact]
    public void JumpRisesFallsBackToTheGroundAndTheRoofStopsTheRise()
    {
        // Nine frames after a jump pad the ship is above 5. A roof hit at that point lowers it,
        // and after 70 frames it is back at 0.
        Run("race 1 0", Start, "enter:nlship1:jmp", "9");
        var high = Place("nlship1").position.y;
        Assert.True(high > 5);
        Run("race 1 0", Start, "enter:nlship1:jmp", "9", "hit:nlship1:roof");
        Assert.True(Place("nlship1").position.y < high);
        Run("race 1 0", Start, "enter:nlship1:jmp", "70");
        Assert.Equal(0, Place("nlship1").position.y);
    }

    [Fact]
    public void ThreeLapsOfGatesInOrderClearTheRace()
    {
        // Each Gates line completes a lap. The first show follows lap one, and the second, after
        // lap three, reads NEW RECORD against the -1 records NewStart leaves. 120 frames later the
        // message reads CLEAR.
        var output = Run("race 1 0", Start, Gates, "show", Gates, Gates, "show", "120");
        Assert.Contains("text \"2/3\"", Shown(output, "txtLap")[0]);
        Assert.Contains("text \"NEW RECORD!\"", Shown(output, "txtMes")[1]);
        Assert.Equal(("3/3", "CLEAR", 3), (Text("txtLap"), Text("txtMes"), CameraController.State));
        Assert.Equal(2, Shown(output, "sound").Count(l => l.Contains("se10 ")));
    }

    [Fact]
    public void GatesOutOfOrderOrBeforeTheStartAreIgnored()
    {
        // The lap1 on frame 1 comes before the start. After the start only the first lap1 counts,
        // leaving nextLp at 2, while lap2, lap3 and the repeated lap1 are dropped.
        Run("race 1 0", "enter:nlship1:lap1", "90", "enter:nlship1:lap2 enter:nlship1:lap1 enter:nlship1:lap3 enter:nlship1:lap1");
        Assert.Equal((2, 1), (PlayerController.nextLp, PlayerController.Lap));
    }

    [Fact]
    public void WallsHurtAndSlowPowerRechargesAndWarpsMoveTheShip()
    {
        // Five frames against a wall drain power at 8 a second from 30 and cut speed by 3.1 a
        // second from 0.5.
        Run("race 1 0", Start, "60 Accel", "5 hit:nlship1:wall");
        Assert.Equal(30 - 5 * 8 / 60f, PlayerController.Power, 3);
        Assert.Equal(0.5f - 5 * 3.1f / 60, PlayerController.Speed, 3);
        // 25 frames on a pwr pad refill power to 30, which is the full bar of width 100.
        Run("race 1 0", Start, "30 hit:nlship1:wall", "25 stay:nlship1:pwr");
        Assert.Equal((30f, 100f), (PlayerController.Power, Image("txPw").pixelInset.width));
        // 29 frames of wall contact play se1 only once.
        Assert.Single(Shown(Run("race 1 0", Start, "29 hit:nlship1:wall"), "sound"), l => l.Contains("se1 "));
        Run("race 1 0", Start, "enter:nlship1:warp1");
        Assert.Equal(500, Place("nlship1").position.z, 1);
    }

    [Fact]
    public void DamageFloorsHurtOnlyNearTheGround()
    {
        // Nine frames into a jump, dmg and sdmg leave State 1 and the power at 30. On the ground,
        // sdmg fails the race within a frame.
        Run("race 1 0", Start, "enter:nlship1:jmp", "9", "enter:nlship1:dmg", "enter:nlship1:sdmg");
        Assert.Equal((1, 30f), (CameraController.State, PlayerController.Power));
        Run("race 1 0", Start, "enter:nlship1:sdmg", "1");
        Assert.Equal(("FAILED", 2), (Text("txtMes"), CameraController.State));
        Assert.Null(GameObject.Find("nlship1"));
        Assert.True(GameObject.Find("psFireworks").particleEmitter.emit);
    }

    [Fact]
    public void FailingLosesALifeAndAccelRetries()
    {
        // A failure costs a life (3 to 2), and Accel reloads the race, giving the second load
        // line, which shows STAGE 1 again.
        var output = Run("race 1 0", Start, "enter:nlship1:dmg", "2 show", "Accel", "1");
        Assert.Contains("text \"FAILED\"", Shown(output, "txtMes").Last());
        Assert.Equal(2, GameMain.PlayerLives);
        Assert.Equal(2, Shown(output, "load").Length);
        Assert.Equal("STAGE 1", Text("txtMes"));
    }

    [Fact]
    public void TheLimitTimeEndsTheRunWithTimeOver()
    {
        // 5400 frames are 90 s, and TIME OVER shows with the clock at 1:30.00 and one life fewer.
        Run("race 1 0", Start, "5400");
        Assert.Equal(("TIME OVER", "1:30.00", 2), (Text("txtMes"), Text("txtTime"), GameMain.PlayerLives));
    }

    [Fact]
    public void TheLastLifeGivesGameOverThenTheTitle()
    {
        GameMain.PlayerLives = 1;
        // With the last life, FAILED still shows 117 frames later, then GAME OVER follows, the
        // camera stops, and Accel returns to the title.
        var output = Run("race 1 0", Start, "enter:nlship1:dmg", "120 show", "Accel");
        Assert.Contains("text \"FAILED\"", Shown(output, "txtMes")[117]);
        Assert.Contains("text \"GAME OVER\"", Shown(output, "txtMes").Last());
        Assert.Contains("stopped", Shown(output, "cam").Last());
        Assert.EndsWith("load tit", output.Trim());
    }

    [Fact]
    public void ClearingTheThirdStageGivesMedalPictureRecordAndSavesThenAccelOpensTheStory()
    {
        // Stage index 2 sets the first medal count to 3, unlocks picture slot 0 but not slot 1,
        // and stores and saves a record from 1 to 10 at HighScores[2]. Accel then opens story
        // ev11.
        var output = Run("race 1 2", Start, Gates, Gates, Gates, "130", "Accel");
        Assert.Contains("sound se16", output);
        Assert.Equal((3, GameMain.AltLevels[0], 0), (GameMain.LevelMedals[0], GameMain.ProgressRecords[0], GameMain.ProgressRecords[1]));
        Assert.InRange(GameMain.HighScores[2], 1, 10);
        Assert.Contains("HighScores2=" + GameMain.HighScores[2], System.IO.File.ReadAllText(prefs));
        Assert.EndsWith("load ev11", output.Trim());
    }

    [Fact]
    public void ASlowerClearOfTheLastStageKeepsTheRecordAndTheMedal()
    {
        // A stored record of 1 on stage 11 survives this clear, and the clear still unlocks
        // picture slot 3, just as stage 2 unlocked slot 0.
        GameMain.isLoaded = 1;
        GameMain.HighScores[11] = 1;
        var output = Run("race 1 11", Start, Gates, Gates, Gates, "show");
        Assert.Equal(("CLEAR", 1, 0), (Text("txtMes"), GameMain.HighScores[11], GameMain.LevelMedals[0]));
        Assert.Contains("sound se13", output);
        Assert.Equal(GameMain.AltLevels[3], GameMain.ProgressRecords[3]);
    }

    [Fact]
    public void PauseShowsPauseAndHoldsTheRace()
    {
        // A Pause on frame 1, before the start, does not hold the race: the 30 Accel frames after
        // the start read 0:00.50. The Pause on the show frame keeps the ship still through 60 more
        // Accel frames.
        var output = Run("race 1 0", "Pause", "90", "30 Accel", "Pause show", "60 Accel show");
        var ship = Shown(output, "nlship1");
        Assert.Equal(ship.First(), ship.Last());
        Assert.Equal(("PAUSE", "0:00.50"), (Text("txtMes"), Text("txtTime")));
        // Pausing and then pausing again one frame later resumes the race, clears the message, and
        // lets Accel build speed.
        Run("race 1 0", Start, "Pause", "1", "Pause", "30 Accel");
        Assert.Equal((0, ""), (GameMain.isPause, Text("txtMes")));
        Assert.True(PlayerController.Speed > 0.2f);
    }
}
