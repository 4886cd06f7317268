// Stand-in for the Unity engine (it cannot be had here): the player loop, physics, time, input,
// screen, application and JSON. A host builds the scenes, sets Input and Screen and calls
// Engine.RunFrame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float fixedDeltaTime = 0.02f;
        public static int frameCount;
        internal static double now;
        static double fixedNow;
        internal static int? pendingScene;
        // The scene's root objects, in the order they were made.
        public static readonly List<Transform> roots = new List<Transform>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(GameObject, double)> destroyQueue = new List<(GameObject, double)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // Empties the scene and starts time again.
        public static void Reset()
        {
            Clear();
            frameCount = 0;
            now = fixedNow = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Input.Release();
        }

        // One frame of the given length: fixed steps with physics, Update, coroutines, then the
        // destroys and the scene load due at its end.
        public static void RunFrame(float seconds)
        {
            frameCount++;
            now += seconds * Time.timeScale;
            Time.time = (float)now;
            while (fixedNow + fixedDeltaTime <= now + 1e-9)
            {
                fixedNow += fixedDeltaTime;
                Time.deltaTime = fixedDeltaTime;
                Send("FixedUpdate");
                Physics();
            }
            Time.deltaTime = seconds * Time.timeScale;
            Send("Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.owner.Alive)
                {
                    coroutines.Remove(c);
                }
                else if (coroutines.Contains(c) && frameCount >= c.resumeFrame && now >= c.resumeAt)
                {
                    Step(c);
                }
            }
            foreach ((GameObject, double) d in destroyQueue.ToArray())
            {
                if (now >= d.Item2)
                {
                    destroyQueue.Remove(d);
                    DestroyNow(d.Item1);
                }
            }
            if (pendingScene != null)
            {
                int index = pendingScene.Value;
                Clear();
                SceneManager.builders[index]();
            }
        }

        static void Clear()
        {
            foreach (Transform root in roots.ToArray())
            {
                DestroyNow(root.gameObject);
            }
            coroutines.Clear();
            destroyQueue.Clear();
            touching.Clear();
            pendingScene = null;
        }

        internal static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                more = false;
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = frameCount + 1;
            c.resumeAt = wait == null ? 0 : now + wait.seconds;
        }

        static List<Component> ActiveComponents()
        {
            List<Component> found = new List<Component>();
            Stack<Transform> open = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                open.Push(roots[i]);
            }
            while (open.Count > 0)
            {
                Transform t = open.Pop();
                if (t.gameObject.activeSelf)
                {
                    found.AddRange(t.gameObject.components);
                    for (int i = t.children.Count - 1; i >= 0; i--)
                    {
                        open.Push(t.children[i]);
                    }
                }
            }
            return found;
        }

        static bool Live(Behaviour b)
        {
            return b.Alive && b.enabled && b.gameObject.activeInHierarchy;
        }

        // Start comes once before a behaviour's first other message.
        static void Send(string message)
        {
            foreach (Component c in ActiveComponents())
            {
                if (c is MonoBehaviour m && Live(m))
                {
                    if (!m.started)
                    {
                        m.started = true;
                        Call(m, "Start");
                    }
                    if (Live(m))
                    {
                        Call(m, message);
                    }
                }
            }
        }

        static void Call(MonoBehaviour m, string message, params object[] args)
        {
            if (!methods.TryGetValue((m.GetType(), message), out MethodInfo method))
            {
                method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                methods[(m.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(m, args);
            }
            catch (TargetInvocationException e)
            {
                // As in the engine, a failing message is logged and the frame goes on.
                Console.Error.WriteLine(m.GetType().Name + "." + message + ": " + e.InnerException);
            }
        }

        static void SendTo(GameObject g, string message, object arg)
        {
            foreach (Component c in g.components.ToArray())
            {
                if (c is MonoBehaviour m && Live(m))
                {
                    Call(m, message, arg);
                }
            }
        }

        // Pairs of boxes that begin to overlap get OnTriggerEnter when either is a trigger, else
        // OnCollisionEnter.
        static void Physics()
        {
            List<BoxCollider> colliders = new List<BoxCollider>();
            foreach (Component c in ActiveComponents())
            {
                if (c is BoxCollider box && box.enabled)
                {
                    colliders.Add(box);
                }
            }
            HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();
            // Each box's place is taken once per step.
            List<Vector3> centers = colliders.ConvertAll(c => c.transform.position + c.center);
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider a = colliders[i];
                    BoxCollider b = colliders[j];
                    if (!Overlap(a, b, centers[i] - centers[j]))
                    {
                        continue;
                    }
                    overlapping.Add((a, b));
                    overlapping.Add((b, a));
                    if (touching.Contains((a, b)) || !a.enabled || !b.enabled || !a.Alive || !b.Alive)
                    {
                        continue;
                    }
                    // Unity sends trigger and collision messages only when one of the pair has a
                    // Rigidbody, and it also sends Stay and Exit messages. This stub needs no
                    // Rigidbody and sends only the Enter messages, once per pair, until the two
                    // boxes stop overlapping.
                    if (a.isTrigger || b.isTrigger)
                    {
                        SendTo(a.gameObject, "OnTriggerEnter", b);
                        SendTo(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        SendTo(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                        SendTo(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
                    }
                }
            }
            touching = overlapping;
        }

        static bool Overlap(BoxCollider a, BoxCollider b, Vector3 d)
        {
            Vector3 reach = (a.size + b.size) / 2;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }

        // Awake for each behaviour that has none yet, on the active objects of a tree.
        internal static void AwakeTree(Transform t)
        {
            if (!t.gameObject.activeSelf)
            {
                return;
            }
            foreach (Component c in t.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.awoken)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
            }
            foreach (Transform child in t.children.ToArray())
            {
                AwakeTree(child);
            }
        }

        internal static GameObject Find(List<Transform> level, string name)
        {
            foreach (Transform t in level)
            {
                if (t.gameObject.activeSelf)
                {
                    // Names are matched whole. A name containing a slash, which Unity's
                    // GameObject.Find reads as a path from parent to child, matches here only an
                    // object with exactly that name.
                    GameObject found = t.name == name ? t.gameObject : Find(t.children, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        // The object leaves its parent and the scene; its fields stay readable.
        internal static void DestroyNow(GameObject g)
        {
            if (g.destroyed)
            {
                return;
            }
            Transform parent = g.transform.parent;
            (parent == null ? roots : parent.children).Remove(g.transform);
            MarkDestroyed(g.transform);
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Transform child in t.children)
            {
                MarkDestroyed(child);
            }
        }

        internal static GameObject Clone(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name, original.transform.GetType());
            copy.activeSelf = parent != null && original.activeSelf;
            copy.tag = original.tag;
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localRotation = original.transform.localRotation;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components)
            {
                if (!(c is Transform))
                {
                    copy.Attach(c.Copy());
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Clone(child.gameObject, copy.transform);
            }
            return copy;
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static float timeScale = 1;
    }

    // One finger or the left mouse button, set by the host between frames.
    public static class Input
    {
        static bool held;
        static int pressFrame;
        public static Vector3 mousePosition;

        public static int touchCount
        {
            get { return held ? 1 : 0; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && held;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetMouseButton(button) && pressFrame == Engine.frameCount;
        }

        public static void Touch(float x, float y)
        {
            if (!held)
            {
                pressFrame = Engine.frameCount + 1;
            }
            held = true;
            mousePosition = new Vector3(x, y, 0);
        }

        public static void Release()
        {
            held = false;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed sizes here, whereas Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 2280;
        public static int height = 1080;
    }

    public static class Application
    {
        /// <summary>
        /// Unity sets this to a folder for the company and product. Here it is a folder named
        /// Assembly-CSharp under the user's local application data, created when the class is first
        /// used.
        /// </summary>
        public static string persistentDataPath = Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Assembly-CSharp")).FullName;

        // No browser here: the address goes to the console.
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL " + url);
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj)
        {
            // Public properties are written here too, whereas Unity's JsonUtility writes only
            // serializable fields.
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }
    }
}
