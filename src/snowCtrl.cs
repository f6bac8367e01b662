/*
 * Places a snow effect at a fixed offset from PlayerController.target every frame, and Start picks
 * that offset from the object's name.
 */
using System;
using UnityEngine;

[Serializable]
public class snowCtrl : MonoBehaviour
{
    public float spawnTime;

    public int snowVariant;

    public virtual void Start()
    {
        spawnTime = Time.time;
        print(name);
        // Any other name leaves snowVariant at 0, so LateUpdate copies the target's pose with no
        // offset.
        if (name == "snow1")
        {
            snowVariant = 1;
        }
        if (name == "snow2")
        {
            snowVariant = 2;
        }
    }

    public virtual void LateUpdate()
    {
        transform.position = PlayerController.target.position;
        transform.rotation = PlayerController.target.rotation;
        if (snowVariant == 1)
        {
            // Translate works in local space by default, so after copying the rotation this moves
            // 30 ahead and 2 up relative to the target.
            transform.Translate(0, 2, 30);
        }
        if (snowVariant == 2)
        {
            transform.Translate(0, 5, 60);
        }
    }
}
