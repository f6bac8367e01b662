/*
 * Logs every collision and sends an ApplyDamage message carrying 10 to any colliding object tagged
 * Player.
 */
using System;
using UnityEngine;

[Serializable]
public class BoxBehaviour : MonoBehaviour
{
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void OnCollisionEnter(Collision other)
    {
        print("Hit!!");
        if (other.gameObject.tag == "Player")
        {
            other.gameObject.SendMessage("ApplyDamage", 10);
        }
    }
}
