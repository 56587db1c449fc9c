// A plain stand-in for the Unity engine, not Unity: only the members that the game's scripts call,
// plus the host's part that Unity plays (Host: the scene, its messages, frames, coroutines and level
// loads), which the example and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class Object
    {
        public static implicit operator bool(Object exists) { return !ReferenceEquals(exists, null); }

        // Copies the components with their field values into a new object of the scene.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // This cast means only a GameObject can be copied, and passing a component throws;
            // Unity's Instantiate also accepts a component and copies its whole object.
            GameObject source = (GameObject)original;
            GameObject copy = new GameObject();
            copy.tag = source.tag;
            copy.active = source.active;
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Component c in source.components)
                if (!(c is Transform))
                    copy.add(c.clone());
            return copy;
        }

        public static Object FindObjectOfType(Type type)
        {
            foreach (GameObject go in Host.objects)
                if (go.active)
                    foreach (Component c in go.components)
                        if (type.IsInstanceOfType(c))
                            return c;
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }
        internal virtual void wake() { }
        internal virtual Component clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        bool is_enabled = true;
        internal bool awoken, started;

        public bool enabled
        {
            get { return is_enabled; }
            set
            {
                // Turning a behaviour off calls no OnDisable here, unlike Unity.
                bool turned_on = value && !is_enabled;
                is_enabled = value;
                if (turned_on && awoken && gameObject.live)
                    Host.call(this, "OnEnable");
            }
        }

        internal override void wake()
        {
            if (!awoken)
            {
                awoken = true;
                Host.call(this, "Awake");
            }
            if (is_enabled)
                Host.call(this, "OnEnable");
        }

        internal override Component clone()
        {
            Behaviour copy = (Behaviour)base.clone();
            copy.awoken = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) { Host.start_coroutine(routine); }
        public void StartCoroutine(string methodName, object value)
        {
            Host.start_coroutine((IEnumerator)Host.method(this, methodName).Invoke(this, new object[] { value }), this, methodName);
        }
        // As in Unity, this stops only the coroutines of this behaviour started by that name.
        public void StopCoroutine(string methodName) { Host.stop_coroutines(this, methodName); }
        public static void print(object message) { Debug.Log(message); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal bool active = true;
        internal List<Component> components = new List<Component>();

        public GameObject()
        {
            Host.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get { return active; } }
        internal bool live { get { return active && Host.playing && Host.objects.Contains(this); } }

        /// <summary>
        /// Any tag string works and an unused one gives null, whereas Unity throws for a tag that
        /// is not defined in its tag list.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Host.objects.Find(go => go.active && go.tag == tag);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            add(c);
            return c;
        }

        internal void add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            if (live)
                c.wake();
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found)
                    return found;
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                received |= Host.call(c, methodName, value);
            if (!received)
                Debug.Log("SendMessage " + methodName + " has no receiver!");
        }

        public void SetActive(bool value)
        {
            bool was_live = live;
            // Deactivating calls no OnDisable here, unlike Unity.
            active = value;
            if (!was_live && live)
                foreach (Component c in components.ToArray())
                    c.wake();
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        // No object has a parent here, so the local rotation is the rotation.
        public Quaternion localRotation { get { return rotation; } set { rotation = value; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
    }

    public class GUITexture : Behaviour { }

    public class GUISkin : Object { }

    public class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

        public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

        // As in Unity: a turn about z, then about x, then about y, in degrees.
        public static Quaternion Euler(float x, float y, float z)
        {
            double h = Math.PI / 360.0;
            double sx = Math.Sin(x * h), cx = Math.Cos(x * h), sy = Math.Sin(y * h), cy = Math.Cos(y * h);
            double sz = Math.Sin(z * h), cz = Math.Cos(z * h);
            return new Quaternion((float)(sx * cy * cz + cx * sy * sz), (float)(cx * sy * cz - sx * cy * sz),
                (float)(cx * cy * sz - sx * sy * cz), (float)(cx * cy * cz + sx * sy * sz));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Mathf.Clamp(t, 0f, 1f);
            float sign = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            Quaternion q = new Quaternion(a.x + (sign * b.x - a.x) * t, a.y + (sign * b.y - a.y) * t,
                a.z + (sign * b.z - a.z) * t, a.w + (sign * b.w - a.w) * t);
            float length = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public override string ToString() { return string.Format("({0:F4}, {1:F4}, {2:F4}, {3:F4})", x, y, z, w); }
    }

    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) { return Math.Clamp(value, min, max); }
        public static float Clamp(float value, float min, float max) { return Math.Clamp(value, min, max); }
        public static float Cos(float f) { return (float)Math.Cos(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static int Range(int min, int max) { return generator.Next(min, max); }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1f;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position, deltaPosition;
    }

    // The host sets the touches, the screen width and the platform.
    public static class Input
    {
        /// <summary>
        /// A settable array whose elements keep what was written from frame to frame; Unity's
        /// touches is read-only and builds a new array on every read.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount { get { return touches.Length; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Unity reports the real screen width, read-only; here it stays 1280 until set.
        /// </summary>
        public static int width = 1280;
    }

    public enum RuntimePlatform { LinuxEditor, IPhonePlayer, Android }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxEditor;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only and lost when the process ends, whereas Unity writes the preferences
        /// to disk.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static string GetString(string key) { return prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static void DeleteAll() { prefs.Clear(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }

    // A real HTTP GET through .NET's HTTP client, which honours the proxy settings.
    public class WWW
    {
        readonly Task<string> request;
        public WWW(string url) { request = new HttpClient().GetStringAsync(url); }
        public bool isDone { get { return request.IsCompleted; } }
        public string text { get { return request.IsCompletedSuccessfully ? request.Result : ""; } }
        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }
    }

    /// <summary>
    /// The host's part that Unity plays, not a Unity API: the scene's objects (prefabs stay outside
    /// it), its loading, the frames with their coroutines, and level loads.
    /// </summary>
    public static class Host
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static bool playing;
        static List<(IEnumerator routine, MonoBehaviour owner, string name)> routines = new List<(IEnumerator, MonoBehaviour, string)>();

        public static int coroutines { get { return routines.Count; } }

        // A new, empty scene, with time starting again.
        public static void reset()
        {
            objects.Clear();
            routines.Clear();
            playing = false;
            Time.time = Time.deltaTime = 0f;
            Time.timeScale = 1f;
        }

        // An object made here stays outside the scene, as a prefab does.
        public static GameObject prefab()
        {
            GameObject go = new GameObject();
            objects.Remove(go);
            return go;
        }

        // Loads the scene built so far, as Unity loads a scene file: Awake and OnEnable, object by object.
        public static void play()
        {
            playing = true;
            foreach (GameObject go in objects.ToArray())
                if (go.active)
                    foreach (Component c in go.components.ToArray())
                        c.wake();
        }

        public static void frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (Behaviour b in behaviours())
                if (!b.started)
                {
                    b.started = true;
                    call(b, "Start");
                }
            foreach (Behaviour b in behaviours())
                call(b, "Update");
            foreach (var r in routines.ToArray())
                if (!(r.routine.Current is WWW www && !www.isDone) && !r.routine.MoveNext())
                    routines.Remove(r);
            foreach (Behaviour b in behaviours())
                call(b, "LateUpdate");
        }

        public static void load_level(int level)
        {
            foreach (Behaviour b in behaviours())
                call(b, "OnLevelWasLoaded", level);
        }

        internal static void start_coroutine(IEnumerator routine, MonoBehaviour owner = null, string name = null)
        {
            if (routine.MoveNext())
                routines.Add((routine, owner, name));
        }

        internal static void stop_coroutines(MonoBehaviour owner, string name)
        {
            routines.RemoveAll(r => r.owner == owner && r.name == name);
        }

        static List<Behaviour> behaviours()
        {
            List<Behaviour> found = new List<Behaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.active)
                    foreach (Component c in go.components)
                        if (c is Behaviour b && b.enabled && b.awoken)
                            found.Add(b);
            return found;
        }

        internal static MethodInfo method(Component c, string name)
        {
            return c.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        }

        internal static bool call(Component c, string name, object value = null)
        {
            MethodInfo m = method(c, name);
            if (m == null)
                return false;
            m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
            return true;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}
