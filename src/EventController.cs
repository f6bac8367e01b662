/*
 * Runs one scripted scene chosen by the host object's name. Start maps that name to an EventId
 * with frame, layer and eye-layer counts, finds the textures by object name, and sets the starting
 * alphas. Update then plays the effects against seconds since level load. Every 0.07 seconds it
 * may start a blink on the eye layer, and for EventId 4, 7, 8 and 12 it steps a second looping
 * animation. Each frame an EventId-specific timeline moves EventPhase forward, which fades layer 1
 * and then layer 2 toward half opacity through the shared Blend value.
 */
using System;
using UnityEngine;

[Serializable]
public class EventController : MonoBehaviour
{
    /// <summary>
    /// Stacked scene layers found as "txLay0", "txLay1" and so on; the entry at EyeLayer receives
    /// the blink frames.
    /// </summary>
    public GUITexture[] LayerTextures;
    /// <summary>
    /// Blink frames found as "anm0" upward and disabled; only their textures are copied onto the
    /// eye layer.
    /// </summary>
    public GUITexture[] AnimFrames;
    /// <summary>
    /// Second animation's frames, filled only for EventId 4, 8 and 12 (four frames) and EventId 7
    /// (two frames).
    /// </summary>
    public GUITexture[] AnimFrames2;
    public int AnimCount;
    public int AnimCount2;
    public int LayerCount;
    /// <summary>
    /// Alpha being faded in by the current EventPhase; capped at 0.5 and reset to 0 when phase 2
    /// begins.
    /// </summary>
    public float Blend;
    /// <summary>
    /// Starts at 1 so an Accel press already held when the scene loads is ignored; cleared in the
    /// first frame Accel is up.
    /// </summary>
    public int SkipLatch;
    public int PlaybackPhase;
    /// <summary>
    /// Time of the last 0.07-second animation tick, in seconds since level load.
    /// </summary>
    public float LastFrameTime;
    /// <summary>
    /// Blink order that closes and reopens through the same frames; 7 steps, so one blink spans
    /// about 7 × 0.07 ≈ 0.49 seconds.
    /// </summary>
    public int[] AnimSequence;
    /// <summary>
    /// Looping order for the second animation; it omits a trailing 0 so that wrapping back to index
    /// 0 does not show frame 0 twice in a row.
    /// </summary>
    public int[] AnimSequence2;
    /// <summary>
    /// 1 while a blink is playing; a new blink can start only when this is 0.
    /// </summary>
    public int AnimActive;
    public int AnimStep;
    public int AnimStep2;
    public int EyeLayer;
    public int EventId;
    /// <summary>
    /// 0 before the first fade, 1 while layer 1 fades in, 2 while layer 2 fades in; it only moves
    /// forward.
    /// </summary>
    public int EventPhase;
    public int OkFlag;
    /// <summary>
    /// Size passed to GameMain.imgScaled for layers with no texture; 600 by 600 unless a matched
    /// name overrides the width.
    /// </summary>
    public int ScreenWidth;
    public int ScreenHeight;

    public EventController()
    {
        AnimSequence = new [] {0, 1, 2, 3, 2, 1, 0};
        AnimSequence2 = new [] {0, 1, 2, 3, 2, 1};
    }

    /// <summary>
    /// The color is read, changed and written back because Color is a struct, so only the alpha
    /// changes.
    /// </summary>
    private static void SetAlpha(GUITexture tx, float alpha)
    {
        var col = tx.color;
        col.a = alpha;
        tx.color = col;
    }

    public virtual void Start()
    {
        var i = 0;
        ScreenWidth = 600;
        ScreenHeight = 600;
        
        // A name not listed here leaves EventId, AnimCount and LayerCount at 0, so the arrays
        // below are empty and no event-specific setup runs.
        var objName = name;
        if (objName == "cam01") {
            EventId = 1;
            AnimCount = 4;
            LayerCount = 4;
            EyeLayer = 3;
        }
        else if (objName == "cam4") {
            EventId = 2;
            AnimCount = 4;
            LayerCount = 2;
            EyeLayer = 1;
        }
        else if (objName == "cam7") {
            EventId = 3;
            AnimCount = 4;
            LayerCount = 2;
            EyeLayer = 1;
        }
        else if (objName == "cam13") {
            EventId = 4;
            AnimCount = 4;
            LayerCount = 4;
            EyeLayer = 3;
            ScreenWidth = 703;
        }
        else if (objName == "cam11") {
            EventId = 5;
            AnimCount = 4;
            LayerCount = 3;
            EyeLayer = 2;
        }
        else if (objName == "cam5") {
            EventId = 6;
            AnimCount = 4;
            LayerCount = 2;
            EyeLayer = 1;
        }
        else if (objName == "cam02") {
            EventId = 7;
            AnimCount = 4;
            LayerCount = 4;
            EyeLayer = 3;
        }
        else if (objName == "cam14") {
            EventId = 8;
            AnimCount = 4;
            LayerCount = 4;
            EyeLayer = 3;
            ScreenWidth = 686;
        }
        else if (objName == "cam3") {
            EventId = 9;
            AnimCount = 4;
            LayerCount = 3;
            EyeLayer = 2;
        }
        else if (objName == "cam9") {
            EventId = 10;
            AnimCount = 4;
            LayerCount = 2;
            EyeLayer = 1;
        }
        else if (objName == "cam12") {
            EventId = 11;
            AnimCount = 4;
            LayerCount = 3;
            EyeLayer = 2;
            ScreenWidth = 800;
        }
        else if (objName == "cam15") {
            EventId = 12;
            AnimCount = 4;
            LayerCount = 4;
            EyeLayer = 3;
            ScreenWidth = 707;
        }
        // Sized from the chosen counts before the lookups below fill them.
        LayerTextures = new GUITexture[LayerCount];
        AnimFrames = new GUITexture[AnimCount];
        i = 0;
        while (i < AnimCount) {
            // GameObject.Find only returns active objects, so these must be active when Start
            // runs; they are disabled right after so that only their copied textures are shown.
            AnimFrames[i] = GameObject.Find("anm" + i).guiTexture;
            AnimFrames[i].enabled = false;
            i++;
        }
        i = 0;
        while (i < LayerCount) {
            LayerTextures[i] = GameObject.Find("txLay" + i).guiTexture;
            // The eye layer starts on the first blink frame, assigned before scaling so its size
            // comes from that frame.
            if (i == EyeLayer) {
                LayerTextures[i].texture = AnimFrames[0].texture;
            }
            if (LayerTextures[i].texture != null) {
                // Scaled to the size of its own texture; layers without a texture use ScreenWidth
                // by ScreenHeight instead.
                GameMain.imgScaled(LayerTextures[i], LayerTextures[i].texture.width, LayerTextures[i].texture.height);
            }
            else {
                GameMain.imgScaled(LayerTextures[i], ScreenWidth, ScreenHeight);
            }
            i++;
        }
        // Layers that fade in later start at alpha 0, and the eye or overlay layer is passed to
        // GameMain.putTx with layer 0 and fixed coordinates; EventId 2, 5, 6 and 10 have no case
        // here.
        switch (EventId) {
            case 1: {
                SetAlpha(LayerTextures[1], 0);
                SetAlpha(LayerTextures[2], 0);
                GameMain.putTx(LayerTextures[EyeLayer], LayerTextures[0], 285, 114);
                break;
            }
            case 3: {
                GameMain.putTx(LayerTextures[EyeLayer], LayerTextures[0], 95, 71);
                break;
            }
            case 4: {
                // EventId 4, 8 and 12 animate layer 0 itself with frames "i0" to "i3", starting on
                // frame 0.
                AnimFrames2 = new GUITexture[4];
                SetAlpha(LayerTextures[1], 0);
                SetAlpha(LayerTextures[2], 0);
                i = 0;
                while (i < 4) {
                    AnimFrames2[i] = GameObject.Find("i" + i).guiTexture;
                    AnimFrames2[i].enabled = false;
                    i++;
                }
                LayerTextures[0].texture = AnimFrames2[0].texture;
                GameMain.putTx(LayerTextures[EyeLayer], LayerTextures[0], 145, 200);
                break;
            }
            case 7: {
                // EventId 7 uses the two frames "o0" and "o1", later shown on layer 1, and passes
                // layer 3 directly, which equals EyeLayer for this event.
                AnimFrames2 = new GUITexture[2];
                i = 0;
                while (i < 2) {
                    AnimFrames2[i] = GameObject.Find("o" + i).guiTexture;
                    AnimFrames2[i].enabled = false;
                    i++;
                }
                SetAlpha(LayerTextures[1], 0);
                SetAlpha(LayerTextures[2], 0);
                GameMain.putTx(LayerTextures[3], LayerTextures[0], 224, 111);
                break;
            }
            case 8: {
                AnimFrames2 = new GUITexture[4];
                SetAlpha(LayerTextures[1], 0);
                SetAlpha(LayerTextures[2], 0);
                i = 0;
                while (i < 4) {
                    AnimFrames2[i] = GameObject.Find("i" + i).guiTexture;
                    AnimFrames2[i].enabled = false;
                    i++;
                }
                LayerTextures[0].texture = AnimFrames2[0].texture;
                GameMain.putTx(LayerTextures[EyeLayer], LayerTextures[0], 386, 127);
                break;
            }
            case 9: {
                SetAlpha(LayerTextures[1], 0);
                break;
            }
            case 11: {
                // Layer 1 is hidden and then placed on layer 0, so it can fade in later.
                SetAlpha(LayerTextures[1], 0);
                GameMain.putTx(LayerTextures[1], LayerTextures[0], 137, 115);
                break;
            }
            case 12: {
                AnimFrames2 = new GUITexture[4];
                SetAlpha(LayerTextures[1], 0);
                SetAlpha(LayerTextures[2], 0);
                i = 0;
                while (i < 4) {
                    AnimFrames2[i] = GameObject.Find("i" + i).guiTexture;
                    AnimFrames2[i].enabled = false;
                    i++;
                }
                LayerTextures[0].texture = AnimFrames2[0].texture;
                GameMain.putTx(LayerTextures[EyeLayer], LayerTextures[0], 135, 288);
                break;
            }
        }
        // Volume is GameMain.SoundVolume parsed and divided by 10, so a value of 7 gives 0.7; it
        // is applied only when a Player-tagged object with an AudioSource exists.
        var go = GameObject.FindWithTag("Player");
        if (go != null && go.audio != null) {
           go.audio.volume = UnityScript.Lang.UnityBuiltins.parseFloat(GameMain.SoundVolume) / 10;
        }
        Blend = 0;
        EventPhase = 0;
        OkFlag = 0;
        AnimActive = 0;
        AnimStep2 = 0;
        SkipLatch = 1;
        // Starts the tick clock so the first animation step comes 0.07 seconds after Start.
        LastFrameTime = Time.timeSinceLevelLoad;
    }

    public virtual void Update()
    {
        // Ticks run at a fixed 0.07-second pace regardless of frame rate; LastFrameTime is set to
        // the current time rather than advanced by 0.07, so several missed ticks count as one.
        if (Time.timeSinceLevelLoad - LastFrameTime >= 0.07f) {
            LastFrameTime = Time.timeSinceLevelLoad;
            // Random.Range with int bounds excludes 20, so each idle tick has a 1 in 20 chance of
            // starting a blink, about one blink every 1.4 seconds on average.
            if (AnimActive == 0 && UnityEngine.Random.Range(0, 20) == 0) {
                AnimActive = 1;
                AnimStep = 0;
            }
            if (AnimActive == 1) {
                LayerTextures[EyeLayer].texture = AnimFrames[AnimSequence[AnimStep]].texture;
                // The step is incremented before the compare; after the seventh frame it equals 7
                // and the blink ends, leaving the eye on frame 0.
                if ((AnimStep += 1) == AnimSequence.Length) {
                    AnimActive = 0;
                }
            }
            // Second animations loop without pause: EventId 4, 8 and 12 cycle 0,1,2,3,2,1 on layer
            // 0, and EventId 7 alternates its two frames on layer 1.
            switch (EventId) {
                case 4: {
                    LayerTextures[0].texture = AnimFrames2[AnimSequence2[AnimStep2]].texture;
                    if ((AnimStep2 += 1) == AnimSequence2.Length) {
                        AnimStep2 = 0;
                    }
                    break;
                }
                case 7: {
                    LayerTextures[1].texture = AnimFrames2[AnimStep2].texture;
                    if ((AnimStep2 += 1) == 2) {
                        AnimStep2 = 0;
                    }
                    break;
                }
                case 8: {
                    LayerTextures[0].texture = AnimFrames2[AnimSequence2[AnimStep2]].texture;
                    if ((AnimStep2 += 1) == AnimSequence2.Length) {
                        AnimStep2 = 0;
                    }
                    break;
                }
                case 12: {
                    LayerTextures[0].texture = AnimFrames2[AnimSequence2[AnimStep2]].texture;
                    if ((AnimStep2 += 1) == AnimSequence2.Length) {
                        AnimStep2 = 0;
                    }
                    break;
                }
            }
        }
        // Example for EventId 1: after 7 s phase 1 raises Blend by 0.5 per second, so layer 1
        // reaches 0.5 about one second later; after 15 s Blend resets and layer 2 fades at 1 per
        // second, reaching 0.5 in half a second.
        switch (EventId) {
            case 1: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 7f) {
                    EventPhase = 1;
                }
                // This check runs before the fade blocks, so Blend is already reset to 0 in the
                // frame where phase 2 begins; layer 1 keeps the alpha it had reached.
                if (EventPhase == 1 && Time.timeSinceLevelLoad > 15f) {
                    EventPhase = 2;
                    Blend = 0;
                }
                if (EventPhase == 1) {
                    Blend += 0.5f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                if (EventPhase == 2) {
                    Blend += 1f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[2], Blend);
                }
                break;
            }
            case 4: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 60f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1 && Time.timeSinceLevelLoad > 65f) {
                    EventPhase = 2;
                    Blend = 0;
                }
                if (EventPhase == 1) {
                    Blend += 0.8f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                if (EventPhase == 2) {
                    // At 10 per second layer 2 reaches 0.5 within about 0.05 seconds, which is
                    // close to an instant switch.
                    Blend += 10f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[2], Blend);
                }
                break;
            }
            case 7: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 18f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1 && Time.timeSinceLevelLoad > 35f) {
                    EventPhase = 2;
                    Blend = 0;
                }
                if (EventPhase == 1) {
                    Blend += 0.5f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                if (EventPhase == 2) {
                    Blend += 0.5f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[2], Blend);
                }
                break;
            }
            case 8: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 80f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1 && Time.timeSinceLevelLoad > 85f) {
                    EventPhase = 2;
                    Blend = 0;
                }
                if (EventPhase == 1) {
                    Blend += 0.8f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                if (EventPhase == 2) {
                    Blend += 10f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[2], Blend);
                }
                break;
            }
            // EventId 9 and 11 have only one fade: layer 1 reaches 0.5 about one second after 6 s
            // or 16 s.
            case 9: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 6f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1) {
                    Blend += 0.5f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                break;
            }
            case 11: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 16f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1) {
                    Blend += 0.5f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                break;
            }
            case 12: {
                if (EventPhase == 0 && Time.timeSinceLevelLoad > 65f) {
                    EventPhase = 1;
                }
                if (EventPhase == 1 && Time.timeSinceLevelLoad > 70f) {
                    EventPhase = 2;
                    Blend = 0;
                }
                if (EventPhase == 1) {
                    Blend += 0.8f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[1], Blend);
                }
                if (EventPhase == 2) {
                    Blend += 10f * Time.deltaTime;
                    if (Blend > 0.5f) {
                        Blend = 0.5f;
                    }
                    SetAlpha(LayerTextures[2], Blend);
                }
                break;
            }
        }
        // Accel must be seen up at least once before a press counts; after that, holding or
        // pressing it loads "tit".
        if (Input.GetButton("Accel") == false) {
           SkipLatch = 0;
        }
        if (Input.GetButton("Accel") && SkipLatch == 0) {
           Application.LoadLevel("tit");
        }
    }
}
