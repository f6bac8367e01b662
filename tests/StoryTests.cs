/*
 * Runs story scenes and reads the per-frame lines of their image layers: placement insets, texture
 * frames, fades and the audio volume, as well as how Accel leaves for the title.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StoryTests : SceneTest
{
    // Story scene 1 (cam01).
    [Fact]
    public void StoryPlacesLayersBlinksFadesOverlaysAndAFreshAccelSkipsToTheTitle()
    {
        var output = Run("ev11", "600 show");
        var eye = Shown(output, "txLay3");
        Assert.Contains("inset (-15, 122, 96, 64)", eye[0]);
        Assert.Contains(eye, l => l.Contains("texture anm3"));
        // Index 418 is two frames short of 7 s, when layer 1 shows alpha 0. By the end of the 600
        // frames it reads 0.5.
        Assert.Contains("alpha 0.00", Shown(output, "txLay1")[7 * 60 - 2]);
        Assert.Equal(0.5f, Image("txLay1").color.a);
        Assert.Equal(0f, Image("txLay2").color.a);
        Assert.Equal(0.8f, GameObject.Find("player").audio.volume, 3);
        // Accel held from the first frame never loads the title, and only a new press after one
        // free frame skips.
        Assert.DoesNotContain("load tit", Run("ev11", "30 Accel"));
        Assert.EndsWith("load tit", Run("ev11", "1", "Accel").Trim());
    }

    [Fact]
    public void StoryFourLoopsItsBaseFramesOnAWideFallbackAndCutsInTheSecondOverlay()
    {
        var output = Run("ev14", "30 show", "3870", "4");
        var frames = Shown(output, "txLay0").Select(l => l.Split("texture ")[1].Substring(0, 2)).Distinct();
        Assert.Equal(new[] { "i0", "i1", "i2", "i3" }, frames.OrderBy(f => f));
        // The inset centres a 703 × 600 image: -703/2 = -351.5 and -600/2 = -300.
        Assert.Contains("inset (-351.5, -300, 703, 600)", Shown(output, "txLay0")[0]);
        Assert.Equal(0.5f, Image("txLay1").color.a);
        Assert.Equal(0.5f, Image("txLay2").color.a);
    }

    [Fact]
    public void StorySevenFlipsLayerOneBetweenItsTwoFrames()
    {
        // Within 20 frames, layer 1 shows both o0 and o1.
        var layer = Shown(Run("ev23", "20 show"), "txLay1");
        Assert.Contains(layer, l => l.Contains("texture o0"));
        Assert.Contains(layer, l => l.Contains("texture o1"));
    }
}
