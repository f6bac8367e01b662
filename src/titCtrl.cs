/*
 * Runs the title menu: the vertical axis moves a cursor between Start, Album and Quit, and
 * pressing Accel loads the chosen scene or saves settings and quits. stickMoved and accelLocked
 * act as latches, so one push moves one entry and a held button is ignored. menuDone stops all
 * input once a choice is made.
 */
using System;
using UnityEngine;

[Serializable]
public class titCtrl : MonoBehaviour
{
    public GUIText txtStart;

    public GUIText txtQuit;

    public GUIText txtAlbum;

    public GUITexture cur;

    /// <summary>
    /// 0 is Start, 1 is Album and 2 is Quit; Update keeps it within 0 to 2.
    /// </summary>
    public int menuIndex;

    public int stickMoved;

    public int accelLocked;

    public int menuDone;

    public virtual void Start()
    {
        menuIndex = 0;
        // Both latches start set, so the stick must return to neutral and Accel must be released
        // before either counts.
        stickMoved = 1;
        accelLocked = 1;
        GameMain.IsAllUnlocked = 0;
        menuDone = 0;
    }

    public virtual void Update()
    {
        if (menuDone != 0)
        {
            return;
        }
        // When isLoaded is 1, a diagonal held past 0.8 on both second-stick axes turns off
        // UseSecondJoystick; isLoaded then becomes 2, so this check runs once.
        if (GameMain.isLoaded == 1)
        {
            if (Mathf.Abs(Input.GetAxisRaw("Vertical2")) > 0.8f && Mathf.Abs(Input.GetAxisRaw("Horizontal2")) > 0.8f)
            {
                GameMain.UseSecondJoystick = 0;
            }
            GameMain.isLoaded = 2;
        }
        float sn = GameMain.axisY();
        if (Mathf.Abs(sn) < 0.5f)
        {
            stickMoved = 0;
        }
        if (!Input.GetButton("Accel"))
        {
            accelLocked = 0;
        }
        // A positive axis moves up the list: sn 0.7 at index 1 with the latch clear gives index 0,
        // and the latch holds until |sn| drops below 0.5.
        if (sn > 0.5f && menuIndex > 0 && stickMoved == 0)
        {
            stickMoved = 1;
            menuIndex--;
        }
        if (sn < -0.5f && menuIndex < 2 && stickMoved == 0)
        {
            stickMoved = 1;
            menuIndex++;
        }
        if (menuIndex == 0)
        {
            cur.transform.position = txtStart.transform.position;
        }
        else
        {
            if (menuIndex == 1)
            {
                cur.transform.position = txtAlbum.transform.position;
            }
            else
            {
                if (menuIndex == 2)
                {
                    cur.transform.position = txtQuit.transform.position;
                }
            }
        }
        if (Input.GetButtonDown("Accel") && accelLocked == 0)
        {
            ok();
            if (menuIndex == 0)
            {
                Application.LoadLevel("selp");
            }
            else
            {
                if (menuIndex == 1)
                {
                    GameMain.alev = 0;
                    Application.LoadLevel("alb");
                }
                else
                {
                    if (menuIndex == 2)
                    {
                        // saveConf is called on a GameMain component attached to this same object.
                        GetComponent<GameMain>().saveConf();
                        Application.Quit();
                    }
                }
            }
        }
    }

    public virtual void ok()
    {
        menuDone = 1;
    }
}
