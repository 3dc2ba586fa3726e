// Stand-in for the Unity engine (UnityEngine), which is not on this machine and is not rebuilt: plain
// classes with the members the game's scripts call, and the frame loop that the host in example/ runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static void Destroy(Object obj)
        {
            if (obj is GameObject gameObject)
            {
                gameObject.Remove();
            }
        }
    }

    public class GameObject : Object
    {
        // The objects of the open scene, in the order they were made.
        public static readonly List<GameObject> all = new List<GameObject>();

        public string tag = "Untagged";
        public readonly Transform transform;
        readonly List<Component> components = new List<Component>();
        internal bool destroyed;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        // Active only when every parent is active too.
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        // Looks at this object first, then down through its children.
        public T GetComponentInChildren<T>() where T : class =>
            GetComponent<T>() ?? transform.children.Select(child => child.gameObject.GetComponentInChildren<T>()).FirstOrDefault(found => found != null);

        // Calls the named method, private ones too, on each script of this object.
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour script in GetComponents<MonoBehaviour>())
            {
                MonoBehaviour.Call(script, methodName, value);
            }
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string tag) => all.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal void Remove()
        {
            destroyed = true;
            all.Remove(this);
            transform.parent = null;
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Remove();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly List<(MonoBehaviour script, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        bool awoken;
        bool started;

        public static void print(object message) => Console.WriteLine(message);

        // Runs the named method once the delay has passed in scaled time.
        public void Invoke(string methodName, float time) => invokes.Add((this, methodName, Time.time + time));

        // One frame of the given unscaled seconds: Awake, then Start, once for each script of an active
        // object, then Update on enabled scripts, then the Invokes that fell due.
        public static void RunFrame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour script in Scripts().Where(s => !s.awoken))
            {
                script.awoken = true;
                Call(script, "Awake", null);
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.awoken && s.enabled && !s.started))
            {
                script.started = true;
                Call(script, "Start", null);
            }
            foreach (MonoBehaviour script in Scripts().Where(s => s.started && s.enabled))
            {
                Call(script, "Update", null);
            }
            foreach (var due in invokes.Where(i => i.time <= Time.time).ToArray())
            {
                invokes.Remove(due);
                if (!due.script.gameObject.destroyed)
                {
                    Call(due.script, due.method, null);
                }
            }
        }

        static IEnumerable<MonoBehaviour> Scripts() =>
            GameObject.all.ToArray().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<MonoBehaviour>());

        // A script's exception is printed and the frame goes on, as in Unity.
        internal static void Call(MonoBehaviour script, string method, object value)
        {
            MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                info?.Invoke(script, info.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
            }
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    }

    // Only copied from one transform to another here, so it carries no angle.
    public struct Quaternion
    {
    }

    public class Collision
    {
        public GameObject gameObject;
        public Vector3 relativeVelocity;
    }

    public class Collider : Component
    {
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime;
        public static float time;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    // Kept in memory for the run.
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static string GetString(string key, string defaultValue = "") => strings.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetString(string key, string value) => strings[key] = value;

        public static void DeleteAll()
        {
            ints.Clear();
            strings.Clear();
        }
    }

    // Records what the scripts ask for; the host opens the scene or ends the program.
    public static class Application
    {
        public static object levelAsked;
        public static bool quitAsked;

        public static void LoadLevel(int index) => levelAsked = index;

        public static AsyncOperation LoadLevelAsync(string levelName)
        {
            levelAsked = levelName;
            return new AsyncOperation();
        }

        public static void Quit() => quitAsked = true;
    }

    // The host opens the asked scene after the frame, and the load is then done.
    public class AsyncOperation
    {
        public float progress => Application.levelAsked == null ? 1f : 0f;
    }

    public class Animator : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        // The upper bound is left out.
        public static int Range(int min, int max) => random.Next(min, max);
    }
}
