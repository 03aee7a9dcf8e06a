// A plain stand-in for the Unity engine (namespace UnityEngine): not Unity. It holds only the members that the
// game's scripts and the example's host call, and the engine's part that runs them (Engine, for the host).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>The engine's part, for the host: live objects, frames, timers and scene loading.</summary>
    public static class Engine
    {
        class Timer { public double due; public float repeat; public Action run; }

        /// <summary>The live objects of the scene, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Timer> timers = new List<Timer>();
        static Dictionary<string, Action> builders;
        internal static string activeScene, pendingScene;
        static double now;

        /// <summary>True once Application.Quit was called.</summary>
        public static bool quitting { get; internal set; }

        /// <summary>Starts the engine afresh, as a new run of the program, and loads the first scene.</summary>
        public static void Boot(Dictionary<string, Action> sceneBuilders, string firstScene)
        {
            builders = sceneBuilders;
            now = 0;
            quitting = false;
            Time.timeScale = 1;
            AudioListener.pause = false;
            PlayerPrefs.values = null;
            Load(firstScene);
        }

        /// <summary>Runs one frame of the given length in seconds: Awake, Start, Update, then timers in scaled time,
        /// then a scene load asked for during the frame.</summary>
        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Wake();
            // Unlike Unity, where the first Awake runs inside SetActive itself, activating an
            // object here only sets a flag. Awake and Start come later, at the next Wake in a
            // frame or scene load.
            foreach (var b in Behaviours().Where(b => b.started && b.isActiveAndEnabled))
                Call(b, "Update");
            now += Time.deltaTime;
            for (var t = Due(); t != null; t = Due())
            {
                if (t.repeat > 0) t.due += t.repeat; else timers.Remove(t);
                t.run();
            }
            if (pendingScene != null) Load(pendingScene);
        }

        static Timer Due() => timers.Where(t => t.due <= now).OrderBy(t => t.due).FirstOrDefault();

        internal static void At(float delay, float repeat, Action run) =>
            timers.Add(new Timer { due = now + delay, repeat = repeat, run = run });

        internal static void Step(IEnumerator routine)
        {
            // Unlike Unity, which resumes a coroutine after yield null in the next frame, a
            // non-WaitForSeconds yield here is resumed in the same frame's timer pass.
            if (routine.MoveNext()) At((routine.Current as WaitForSeconds)?.seconds ?? 0, 0, () => Step(routine));
        }

        static void Load(string name)
        {
            pendingScene = null;
            objects.Clear();
            timers.Clear();
            activeScene = name;
            builders[name]();
            Wake();
        }

        static List<MonoBehaviour> Behaviours() =>
            objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();

        // Awake the first time a behaviour's object is active in the hierarchy, Start before its first Update.
        static void Wake()
        {
            foreach (var b in Behaviours().Where(b => !b.awake && b.gameObject.activeInHierarchy))
            {
                b.awake = true;
                Call(b, "Awake");
            }
            foreach (var b in Behaviours().Where(b => !b.started && b.isActiveAndEnabled))
            {
                b.started = true;
                Call(b, "Start");
            }
        }

        internal static void Call(object target, string method, params object[] args)
        {
            var m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(a => a.GetType()).ToArray(), null);
            m?.Invoke(target, args);
        }
    }

    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Only null is false here. In Unity a destroyed object also compares as false.
        /// </summary>
        public static implicit operator bool(Object o) => o != null;

        /// <summary>A copy named "name(Clone)", with the original's tag, at that place.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        /// <summary>
        /// Any string is accepted here, unlike Unity, which throws when a tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        /// <summary>A Transform added (a RectTransform) takes the place of the plain one.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            return c;
        }

        /// <summary>Calls the named method with the argument on every behaviour of this object that has it.</summary>
        public void SendMessage(string method, object value)
        {
            // A missing receiver is ignored silently here. Unity's default options log an error
            // for it.
            foreach (var b in components.OfType<MonoBehaviour>().ToList()) Engine.Call(b, method, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awake, started;

        public void Invoke(string methodName, float time) => Engine.At(time, 0, () => Engine.Call(this, methodName));

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.At(time, repeatRate, () => Engine.Call(this, methodName));

        public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        Transform _parent;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 position;
        public Quaternion rotation = Quaternion.Euler(0, 0, 0);

        public Transform parent
        {
            get => _parent;
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                _parent?.children.Add(this);
            }
        }

        public Transform GetChild(int index) => children[index];

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            var turn = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            rotation = relativeTo == Space.Self ? rotation * turn : turn * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        /// <summary>Bottom-left, top-left, top-right, bottom-right, about the pivot.</summary>
        public void GetLocalCorners(Vector3[] fourCornersArray)
        {
            float left = -pivot.x * sizeDelta.x, bottom = -pivot.y * sizeDelta.y;
            float right = left + sizeDelta.x, top = bottom + sizeDelta.y;
            fourCornersArray[0] = new Vector3(left, bottom, 0);
            fourCornersArray[1] = new Vector3(left, top, 0);
            fourCornersArray[2] = new Vector3(right, top, 0);
            fourCornersArray[3] = new Vector3(right, bottom, 0);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        /// <summary>Rotation by z, then x, then y degrees, as Unity composes Euler angles.</summary>
        public static Quaternion Euler(float x, float y, float z)
        {
            Quaternion About(float deg, float ax, float ay, float az)
            {
                double half = deg * Math.PI / 360;
                float s = (float)Math.Sin(half);
                return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(half));
            }
            return About(y, 0, 1, 0) * About(x, 1, 0, 0) * About(z, 0, 0, 1);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
            a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    /// <summary>Ints kept in memory, read on first use from PlayerPrefs.txt in the working directory, written by Save.</summary>
    public static class PlayerPrefs
    {
        const string file = "PlayerPrefs.txt";
        internal static Dictionary<string, int> values;

        static Dictionary<string, int> Values => values ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key) => Values.TryGetValue(key, out var v) ? v : 0;
        public static void SetInt(string key, int value) => Values[key] = value;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void Save() => File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));

        public static void DeleteAll()
        {
            values = new Dictionary<string, int>();
            File.Delete(file);
        }
    }

    public class AudioClip : Object { }

    public static class AudioListener
    {
        public static bool pause;
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Prints the clip's name, unless the listener is paused.</summary>
        public void PlayOneShot(AudioClip clip)
        {
            if (!AudioListener.pause) Console.WriteLine("sound: " + clip.name);
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only a flag is set; Unity would end the player. The host reads the flag after the
        /// command's frame.
        /// </summary>
        public static void Quit() => Engine.quitting = true;
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("error: " + message);
    }

    public static class Mathf
    {
        public static float Abs(float f) => Math.Abs(f);
    }

    /// <summary>A contact with another object (physics is not rebuilt: the host makes these).</summary>
    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public class BoxCollider : Component
    {
        public bool enabled = true;
    }

    public class Material
    {
        public Vector2 mainTextureOffset;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material = new Material();
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }
}
