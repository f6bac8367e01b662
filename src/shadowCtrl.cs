using System;
using UnityEngine;

[Serializable]
public class shadowCtrl : MonoBehaviour
{
    public virtual void Start()
    {
        // Keeps only the shadow whose name ends in the current player number; every other copy in
        // the scene removes itself by name.
        if (name != "shadow" + GameMain.PlayerNumber) Destroy(GameObject.Find(name));
    }

    /// <summary>
    /// Runs in LateUpdate so it reads the target after its own movement this frame; x and z follow
    /// it, y is pinned at -0.9.
    /// </summary>
    public virtual void LateUpdate()
    {
        var v = PlayerController.target.position.x;
        Vector3 t8 = transform.position;
        float expandedO6;
        float expandedO7;
        float expandedO8;
        t8.x = expandedO6 = v;
        Vector3 expandedNP0;
        transform.position = expandedNP0 = t8;
        var v3 = PlayerController.target.position.z;
        Vector3 t9 = transform.position;
        t9.z = expandedO7 = v3;
        Vector3 expandedNP4;
        transform.position = expandedNP4 = t9;
        var v4 = -0.9f;
        Vector3 t10 = transform.position;
        t10.y = expandedO8 = v4;
        Vector3 expandedNP5;
        transform.position = expandedNP5 = t10;
        Quaternion expandedNP6;
        // Copies the full rotation, so the shadow also tilts when the target does.
        transform.rotation = expandedNP6 = PlayerController.target.rotation;
    }
}
