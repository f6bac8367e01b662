/*
 * Keeps one shadow under the player: at start, a copy whose name is not shadow plus the player
 * number destroys the object found by that name. The survivor then follows
 * PlayerController.target's x, z and rotation each frame at a fixed height.
 */
using System;
using UnityEngine;

[Serializable]
public class shadowCtrl : MonoBehaviour
{
    public virtual void Start()
    {
        // GameObject.Find returns the first object with this name, which may be this copy or
        // another one sharing the name.
        if (name != "shadow" + GameMain.PlayerNumber) Destroy(GameObject.Find(name));
    }

    public virtual void LateUpdate()
    {
        Vector3 pos = transform.position;
        pos.x = PlayerController.target.position.x;
        transform.position = pos;
        pos = transform.position;
        pos.z = PlayerController.target.position.z;
        transform.position = pos;
        pos = transform.position;
        pos.y = -0.9f;
        transform.position = pos;
        transform.rotation = PlayerController.target.rotation;
    }
}
