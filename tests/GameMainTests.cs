using System.IO;
using UnityEngine;
using Xunit;

public class GameMainTests : SceneTest
{
    [Fact]
    public void RaceShowsTheStageLimitThroughInt2timeAndTheSpeedRightAligned()
    {
        GameMain.CurrentLevel = 0;
        Run("race 1 0", "1");
        Assert.Equal("1:30.00", Text("txtLimit"));
        Assert.Equal("  0", Text("txtSpeed"));
    }

    [Fact]
    public void SavedProgressIsReadBackOnTheNextStart()
    {
        GameMain.HighScores[5] = 4321;
        GameMain.LevelMedals[1] = 7;
        GameMain.ProgressRecords[3] = GameMain.AltLevels[3];
        GameMain.SoundVolume = "4";
        new GameObject("saver").AddComponent<GameMain>().saveConf();
        GameMain.HighScores[5] = -1;
        GameMain.LevelMedals[1] = 0;
        GameMain.ProgressRecords[3] = 0;
        GameMain.SoundVolume = "8";
        PlayerPrefs.FilePath = prefs;
        Run("tit", "1");
        Assert.Equal((4321, 7, GameMain.AltLevels[3], "4"),
            (GameMain.HighScores[5], GameMain.LevelMedals[1], GameMain.ProgressRecords[3], GameMain.SoundVolume));
        Assert.Equal(0.4f, GameObject.Find("title").audio.volume, 3);
    }
}
