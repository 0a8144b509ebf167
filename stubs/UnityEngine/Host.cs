// Stand-in for the Unity 4.6 engine's player loop, not the engine itself: the host side that the
// example and the tests drive. It holds the scenes' live objects, runs frames (Start, FixedUpdate, the
// plain 2D physics and trigger messages, Update, coroutines, LateUpdate, OnGUI, due destroys, time),
// takes the input and the GUI clicks, and loads the scenes the host registered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Input and output of the host: keys held, touches, the clicked GUI button, the screen that
        // the last frame's OnGUI drew, the sounds asked for, the URL opened, the quit, the
        // live objects of the scene.
        public static List<KeyCode> keys = new List<KeyCode>();
        public static List<Touch> touches = new List<Touch>();
        public static string click;
        public static List<string> screen = new List<string>();
        public static List<AudioClip> sounds = new List<AudioClip>();
        public static Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static string url;
        public static bool quit;
        public static string scene;

        internal static string nextScene;
        internal static List<string> sceneNames = new List<string>();
        public static List<GameObject> objects = new List<GameObject>();
        static Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static List<Routine> routines = new List<Routine>();
        static Dictionary<Object, double> dues = new Dictionary<Object, double>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public int frame;
            public bool dead;
        }

        // Scenes get build indices in the order they are added.
        public static void AddScene(string name, Action build)
        {
            if (!builders.ContainsKey(name))
                sceneNames.Add(name);
            builders[name] = build;
        }

        public static void Load(string name)
        {
            foreach (GameObject g in objects.ToArray())
                Remove(g);
            routines.Clear();
            dues.Clear();
            touching.Clear();
            scene = name;
            builders[name]();
        }

        // A prefab is an original to clone: it is not live, gets no messages and is not found.
        public static GameObject Prefab(GameObject original)
        {
            objects.Remove(original);
            return original;
        }

        public static void Frame()
        {
            frame++;
            Each("Start", null);
            if (Time.deltaTime > 0)
            {
                Each("FixedUpdate", null);
                Physics();
            }
            Each("Update", null);
            foreach (Routine r in routines.ToArray())
            {
                if (!r.dead && r.frame < frame && Time.now >= r.due - 1e-6)
                    Step(r);
            }
            routines.RemoveAll(r => r.dead || r.owner.destroyed);
            Each("LateUpdate", null);
            screen.Clear();
            Each("OnGUI", null);
            click = null;
            foreach (KeyValuePair<Object, double> due in new List<KeyValuePair<Object, double>>(dues))
            {
                if (due.Value <= Time.now + 1e-6)
                {
                    dues.Remove(due.Key);
                    Remove(due.Key);
                }
            }
            Time.now += Time.deltaTime;
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Load(name);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutine(IEnumerator body)
        {
            routines.ForEach(r => r.dead |= r.body == body);
        }

        static void Step(Routine r)
        {
            try
            {
                r.dead = !r.body.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                r.dead = true;
            }
            WaitForSeconds wait = r.body.Current as WaitForSeconds;
            r.due = Time.now + (wait == null ? 0 : wait.seconds);
            r.frame = frame;
        }

        // Every call schedules its own removal; the earliest wins.
        internal static void Destroy(Object obj, float t)
        {
            double old;
            if (!dues.TryGetValue(obj, out old) || Time.now + t < old)
                dues[obj] = Time.now + t;
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed)
                return;
            obj.destroyed = true;
            if (obj is GameObject g)
            {
                objects.Remove(g);
                g.components.ForEach(c => c.destroyed = true);
                foreach (Transform child in g.transform.children.ToArray())
                    Remove(child.gameObject);
                if ((object)g.transform.parent != null)
                    g.transform.parent.children.Remove(g.transform);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
            }
        }

        static void Each(string message, object[] args)
        {
            foreach (GameObject g in objects.ToArray())
                Send(g, message, args);
        }

        // Messages are found by name, private ones too; Start comes once, before any other.
        static void Send(GameObject g, string message, object[] args)
        {
            foreach (Component c in g.components.ToArray())
            {
                MonoBehaviour m = c as MonoBehaviour;
                if ((object)m == null || m.destroyed)
                    continue;
                if (!m.started)
                {
                    m.started = true;
                    Call(m, "Start", null);
                }
                if (message != "Start")
                    Call(m, message, args);
            }
        }

        static void Call(MonoBehaviour m, string message, object[] args)
        {
            MethodInfo method;
            if (!methods.TryGetValue((m.GetType(), message), out method))
            {
                method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(m.GetType(), message)] = method;
            }
            try
            {
                if (method != null && !m.destroyed)
                    method.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                // As in Unity, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // The plainest physics: bodies that are not kinematic move by their velocity and gain gravity;
        // boxes that overlap, one of them a trigger, send OnTriggerEnter2D, Stay2D and Exit2D to both.
        static void Physics()
        {
            List<BoxCollider2D> boxes = new List<BoxCollider2D>();
            foreach (GameObject g in objects.ToArray())
            {
                foreach (Component c in g.components)
                {
                    Rigidbody2D body = c as Rigidbody2D;
                    if ((object)body != null && !body.isKinematic)
                    {
                        body.velocity += Physics2D.gravity * (body.gravityScale * Time.deltaTime);
                        g.transform.position += (Vector3)(body.velocity * Time.deltaTime);
                    }
                    if (c is BoxCollider2D)
                        boxes.Add((BoxCollider2D)c);
                }
            }
            HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
            {
                Rect a = boxes[i].box;
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Rect b = boxes[j].box;
                    if (boxes[i].gameObject != boxes[j].gameObject && (boxes[i].isTrigger || boxes[j].isTrigger)
                        && a.x < b.x + b.width && b.x < a.x + a.width && a.y < b.y + b.height && b.y < a.y + a.height)
                        now.Add((boxes[i], boxes[j]));
                }
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in now)
            {
                string message = touching.Contains((a, b)) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
                Send(a.gameObject, message, new object[] { b });
                Send(b.gameObject, message, new object[] { a });
            }
            foreach ((BoxCollider2D a, BoxCollider2D b) in touching)
            {
                if (!now.Contains((a, b)) && !a.destroyed && !b.destroyed)
                {
                    Send(a.gameObject, "OnTriggerExit2D", new object[] { b });
                    Send(b.gameObject, "OnTriggerExit2D", new object[] { a });
                }
            }
            touching = now;
        }
    }
}
