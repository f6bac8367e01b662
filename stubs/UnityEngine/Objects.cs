// Stand-in for Unity's engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => o is not null && !o.destroyed;

        /// <summary>A destroyed object tests false and equals null, as in Unity.</summary>
        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object o) => o is Object other && this == other;

        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Takes a game object out of the scene at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            // Only game objects are queued; a component passed here stays, while Unity would
            // remove it from its object.
            if (o is GameObject g) Engine.doomed.Add(g);
        }

        /// <summary>Copies the game object of a transform, with copies of its components.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // The original must be a component, while Unity also takes a game object and returns
            // the kind it was given; the cloned components are shallow copies whose references
            // still point where the original's did, where Unity repoints references within the
            // copied object to the copy.
            var source = ((Component)original).gameObject;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            foreach (var c in source.components)
            {
                if (c is Transform) continue;
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                if (clone is MonoBehaviour b) b.started = false;
                copy.components.Add(clone);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy.transform;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name);

        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);

        /// <summary>
        /// A message no behaviour answers is dropped silently; with Unity's default options it logs
        /// an error.
        /// </summary>
        public void SendMessage(string methodName, object value) => Engine.Send(this, methodName, value);

        public GUITexture guiTexture => GetComponent<GUITexture>();

        public AudioSource audio => GetComponent<AudioSource>();

        public ParticleEmitter particleEmitter => GetComponent<ParticleEmitter>();

        public Collider collider => GetComponent<Collider>();
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Transform transform => gameObject.transform;

        public AudioSource audio => gameObject.audio;

        public Collider collider => gameObject.collider;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) => Engine.Out.WriteLine(message);

        /// <summary>Runs the routine at once up to its first yield, then once a frame after Update.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        Quaternion turn = Quaternion.identity;

        public Quaternion rotation { get => turn; set => turn = value.normalized; }

        public Vector3 eulerAngles { get => turn.eulerAngles; set => turn = Quaternion.Euler(value.x, value.y, value.z); }

        public Vector3 forward => turn * new Vector3(0, 0, 1);

        public Vector3 up => turn * new Vector3(0, 1, 0);

        /// <summary>Turns in the object's own space.</summary>
        public void Rotate(float x, float y, float z) => rotation = turn * Quaternion.Euler(x, y, z);

        /// <summary>Moves in the object's own space.</summary>
        public void Translate(float x, float y, float z) => position += turn * new Vector3(x, y, z);
    }
}
