/*
 * Plays three independent blink animations over a background, fades two overlay images in and out
 * on a fixed schedule, and then lets Accel load the "tit" level. Start looks up panels, frames and
 * layers by name and passes each animated layer to GameMain.putTx with layer 0 and fixed
 * coordinates. Update ticks each blink every 0.07 seconds and calls FadeIn and FadeOut by elapsed
 * time; these two share ImageTarget and imgA.
 */
using System;
using UnityEngine;

[Serializable]
public class finalCtrl : MonoBehaviour
{
    public GUITexture[] txImg;
    public GUITexture[] LayerTextures;
    public GUITexture[] AnimFrames;
    public float imgA;
    /// <summary>
    /// 1-based index of the panel being faded, or 0 when there is none; FadeIn picks a new panel
    /// only while this is 0.
    /// </summary>
    public int ImageTarget;
    public int PanelCount;
    public int LayerCount;
    public int AnimCount;
    public int[] AnimSequence;
    public int[] AnimActive;
    public int[] AnimStep;
    public float LastFrameTime;

    public finalCtrl()
    {
        PanelCount = 2;
        LayerCount = 4;
        AnimCount = 12;
        AnimSequence = new [] {0, 1, 2, 3, 2, 1, 0};
        AnimActive = new int[3];
        AnimStep = new int[3];
    }

    private static void SetAlpha(GUITexture tx, float alpha)
    {
        var col = tx.color;
        col.a = alpha;
        tx.color = col;
    }

    public virtual void Start()
    {
        var i = 0;
        var j = 0;
        string imgName = null;
        txImg = new GUITexture[PanelCount];
        LayerTextures = new GUITexture[LayerCount];
        AnimFrames = new GUITexture[AnimCount];
        i = 0;
        while (i < PanelCount) {
            imgName = "img" + (i + 1);
            txImg[i] = GameObject.Find(imgName).guiTexture;
            GameMain.imgScaled(txImg[i], txImg[i].texture.width, txImg[i].texture.height);
            SetAlpha(txImg[i], 0);
            i++;
        }
        for (i = 0; i < 3; i++) {
            for (j = 0; j < 4; j++) {
                // Frame i*4+j is the object "anm" followed by group i+1 and frame j; for example,
                // group 2 frame 3 is index 7.
                AnimFrames[i * 4 + j] = GameObject.Find("anm" + (i + 1) + j).guiTexture;
                AnimFrames[i * 4 + j].enabled = false;
            }
        }
        i = 0;
        while (i < LayerCount) {
            LayerTextures[i] = GameObject.Find("txLay" + i).guiTexture;
            if (i > 0) {
                // Layers 1 to 3 start on the first frame of their own group; for example, layer 2
                // gets AnimFrames[4].
                LayerTextures[i].texture = AnimFrames[i * 4 - 4].texture;
            }
            GameMain.imgScaled(LayerTextures[i], LayerTextures[i].texture.width, LayerTextures[i].texture.height);
            i++;
        }
        GameMain.putTx(LayerTextures[1], LayerTextures[0], 332, 130);
        GameMain.putTx(LayerTextures[2], LayerTextures[0], 54, 128);
        GameMain.putTx(LayerTextures[3], LayerTextures[0], 594, 142);
        LastFrameTime = Time.timeSinceLevelLoad;
    }

    public virtual void Update()
    {
        var tiK = Time.timeSinceLevelLoad;
        var timeSteps = 5f;
        var i = 0;
        for (i = 0; i < 3; i++) {
            if (Input.GetKeyDown("m")) {
                SetAlpha(LayerTextures[i + 1], 0);
            }
        }
        if (Time.timeSinceLevelLoad - LastFrameTime >= 0.07f) {
            LastFrameTime = Time.timeSinceLevelLoad;
            for (i = 0; i < 3; i++) {
                if(AnimActive[i] == 0 && UnityEngine.Random.Range(0, 20) == 0) {
                    AnimActive[i] = 1;
                    AnimStep[i] = 0;
                }
                if(AnimActive[i] == 1) {
                    // Each layer takes frames from its own group by adding i*4 to the shared
                    // sequence entry.
                    LayerTextures[i + 1].texture = AnimFrames[AnimSequence[AnimStep[i]] + i * 4].texture;
                    if ((AnimStep[i] = AnimStep[i] + 1) == AnimSequence.Length) {
                        AnimActive[i] = 0;
                    }
                }
            }
        }
        // With timeSteps at 5, panel 1 fades in from 35 to 40 s and out from 45 to 50 s, panel 2
        // fades in from 55 to 60 s, and Accel works only after 60 s.
        if (tiK > 7 * timeSteps && tiK < 8 * timeSteps) {
            FadeIn(1);
        }
        if (tiK > 9 * timeSteps && tiK < 10 * timeSteps) {
            FadeOut();
        }
        if (tiK > 11 * timeSteps && tiK < 12 * timeSteps) {
            FadeIn(2);
        }
        if (Input.GetButtonDown("Accel") && tiK > 12 * timeSteps) {
            Application.LoadLevel("tit");
        }
    }

    public virtual void FadeIn(int tg)
    {
        if (ImageTarget == 0) {
            ImageTarget = tg;
            imgA = 0;
        }
        if (ImageTarget > 0) {
            // At 0.3 per second the panel reaches the 0.5 cap after about 1.7 seconds.
            imgA += 0.3f * Time.deltaTime;
            if (imgA > 0.5f) {
                imgA = 0.5f;
            }
            SetAlpha(txImg[ImageTarget - 1], imgA);
        }
    }

    public virtual void FadeOut()
    {
        if (ImageTarget > 0) {
            imgA -= 0.3f * Time.deltaTime;
            if (imgA < 0) {
                imgA = 0;
            }
            SetAlpha(txImg[ImageTarget - 1], imgA);
            // Clearing the target once alpha reaches 0 lets the next FadeIn choose another panel;
            // going from 0.5 to 0 takes about 1.7 seconds, well inside the 5-second window.
            if (imgA == 0) {
                ImageTarget = 0;
            }
        }
    }
}
