/*
 * Turns the object 30 degrees about y, at most one step per frame, once more than 0.3 s of level
 * time have passed.
 */
using System;
using UnityEngine;

[Serializable]
public class wrpCtrl : MonoBehaviour
{
    public float lastRotateTime;

    public virtual void Start()
    {
        lastRotateTime = Time.timeSinceLevelLoad;
    }

    public virtual void Update()
    {
        if (Time.timeSinceLevelLoad - lastRotateTime > 0.3f)
        {
            // Resetting to the current time rather than adding 0.3 lets slow frames push later
            // steps back.
            lastRotateTime = Time.timeSinceLevelLoad;
            transform.Rotate(0, 30, 0);
        }
    }
}
