// Stand-in for Unity's engine: the frame loop, the contacts that the input names in place of physics,
// and a renderer that prints the scene as text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Out = Console.Out;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public long wakeFrame;
        }

        /// <summary>The level that LoadLevel or Quit asked for this frame, or null.</summary>
        public static string LevelToLoad => Application.levelToLoad;

        public static bool Quitting => Application.quitting;

        /// <summary>Starts a run: a new seed, no input held, no quit asked.</summary>
        public static void Reset(int seed)
        {
            Random.generator = new System.Random(seed);
            Input.held.Clear();
            Application.quitting = false;
        }

        /// <summary>Empties the scene for the host to build the named one.</summary>
        public static void LoadLevel(string name)
        {
            foreach (var o in objects) o.destroyed = true;
            objects.Clear();
            doomed.Clear();
            routines.Clear();
            Application.levelToLoad = null;
            Application.loadedLevelName = name;
            Time.levelFrame = Time.frame;
            Out.WriteLine("load " + name);
        }

        /// <summary>
        /// One frame on the tokens of an input line; enter and collide contacts only on the line's first frame.
        /// </summary>
        public static void Frame(IEnumerable<string> tokens, bool firstOfLine)
        {
            Time.frame++;
            Input.heldBefore = Input.held;
            Input.held = new HashSet<string>();
            Input.axes.Clear();
            Input.click = null;
            var contacts = new List<string[]>();
            var show = false;
            foreach (var token in tokens)
            {
                var parts = token.Split(':');
                var axis = token.Split('=');
                if (token == "show") show = true;
                else if (parts[0] == "key") Input.held.Add(token);
                else if (parts[0] == "click")
                {
                    var xy = parts[1].Split(',');
                    Input.click = (float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture));
                }
                else if (parts.Length > 2) contacts.Add(parts);
                else if (axis.Length == 2) Input.axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
                else Input.held.Add(token);
            }
            for (var fresh = Fresh(); fresh.Count > 0; fresh = Fresh())
            {
                foreach (var b in fresh)
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator steps) StartCoroutine(b, steps);
                }
            }
            // Bodies move once a frame by velocity times deltaTime, with no gravity or collision;
            // Unity's physics steps on a fixed timestep, zero or more times a frame.
            foreach (var body in objects.Select(o => o.GetComponent<Rigidbody>()).Where(r => r != null).ToList())
                body.transform.position += body.velocity * Time.deltaTime;
            foreach (var c in contacts) Contact(c, firstOfLine);
            Each("Update");
            foreach (var r in routines.ToList())
            {
                if (!r.owner.gameObject) routines.Remove(r);
                else if (Time.frame >= r.wakeFrame) Step(r);
            }
            Each("LateUpdate");
            // OnGUI runs once a frame here; Unity calls it once per GUI event, at least a layout
            // and a repaint pass each frame.
            Each("OnGUI");
            if (show) Show();
            foreach (var g in doomed)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                objects.Remove(g);
            }
            doomed.Clear();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();

        static List<MonoBehaviour> Fresh() => Behaviours().Where(b => !b.started).ToList();

        static void Each(string message)
        {
            foreach (var b in Behaviours()) Call(b, message);
        }

        static void Contact(string[] c, bool firstOfLine)
        {
            var target = GameObject.Find(c[1]);
            if (!target) return;
            if (c[0] == "send")
            {
                target.SendMessage(c[2], c.Length > 3 ? int.Parse(c[3]) : null);
                return;
            }
            var other = GameObject.Find(c[2]);
            if (!other) return;
            // Trigger and collision messages come from the input's contacts, where Unity raises
            // them from its physics step.
            if (c[0] == "enter" && firstOfLine) Send(target, "OnTriggerEnter", other.collider);
            if (c[0] == "stay") Send(target, "OnTriggerStay", other.collider);
            if (c[0] == "hit") Send(target, "OnControllerColliderHit", new ControllerColliderHit { gameObject = other });
            if (c[0] == "collide" && firstOfLine) Send(target, "OnCollisionEnter", new Collision { gameObject = other });
        }

        /// <summary>Calls the method of that name, public or private, on each behaviour of the object.</summary>
        internal static void Send(GameObject target, string methodName, object value)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList()) Call(b, methodName, value);
        }

        static object Call(MonoBehaviour b, string methodName, object value = null)
        {
            var method = b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return null;
            var arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            try
            {
                return method.Invoke(b, arguments);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps) =>
            Step(new Routine { owner = owner, steps = steps });

        static void Step(Routine r)
        {
            routines.Remove(r);
            if (!r.steps.MoveNext()) return;
            // A WaitForSeconds wait is rounded to frames at 60 a second, so 0.5 s wakes 30 frames
            // on, where Unity waits on game time; any other yield waits one frame.
            var wait = r.steps.Current is WaitForSeconds w ? (long)Math.Round(w.seconds * 60) : 1;
            r.wakeFrame = Time.frame + Math.Max(wait, 1);
            routines.Add(r);
        }

        /// <summary>The renderer: each object with its position and turn, texts, textures and sounds.</summary>
        static void Show()
        {
            foreach (var o in objects)
            {
                var line = $"{o.name} {o.transform.position} turn {o.transform.eulerAngles}";
                foreach (var c in o.components)
                {
                    if (c is GUIText t) line += $" text \"{t.text}\"";
                    if (c is GUITexture x)
                        line += string.Format(CultureInfo.InvariantCulture, " texture {0} alpha {1:F2} inset {2} {3}",
                            x.texture?.name ?? "none", x.color.a, x.pixelInset, x.enabled ? "enabled" : "disabled");
                    if (c is AudioSource s)
                        line += string.Format(CultureInfo.InvariantCulture, " audio {0} volume {1:F2} pitch {2:F2} {3}",
                            s.clip?.name ?? "none", s.volume, s.pitch, s.isPlaying ? "playing" : "stopped");
                }
                Out.WriteLine(line);
            }
        }
    }
}
