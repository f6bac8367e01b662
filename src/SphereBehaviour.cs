/*
 * Pushes its rigidbody along positive x at start, publishes its transform as a shared static
 * target, and knocks itself back and upward whenever ApplyDamage is received.
 */
using System;
using UnityEngine;

[Serializable]
public class SphereBehaviour : MonoBehaviour
{
    public int dbg;

    [NonSerialized]
    public static Transform target;

    public virtual void Start()
    {
        GetComponent<Rigidbody>().AddForce(100, 0, 0);
        target = transform;
    }

    public virtual void Update()
    {
    }

    public virtual void ApplyDamage(int a)
    {
        GetComponent<Rigidbody>().AddForce(-200, 500, 0);
        dbg = 80;
    }
}
