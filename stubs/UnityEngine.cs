// Stand-in for the Unity engine: only the members that src/ and the example call; LoadScene(name, build) and Frame() run its loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class SerializeField : Attribute { }

    public class Object
    {
        public static T[] FindObjectsOfType<T>() => GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
    }

    public class Sprite : Object { }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string name;
        public GameObject parent;
        public bool activeSelf = true;
        public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);

        public GameObject(string name, GameObject parent = null) { this.name = name; this.parent = parent; all.Add(this); }

        /// <summary>
        /// Inactive objects are found too, unlike Unity, where GameObject.Find returns only active
        /// ones.
        /// </summary>
        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name);

        public T AddComponent<T>() where T : Component, new() { T c = new T { gameObject = this }; components.Add(c); return c; }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        internal IEnumerable<GameObject> Tree() => all.Where(g => g.parent == this).SelectMany(g => g.Tree()).Prepend(this);

        /// <summary>
        /// Turning an object off sends nothing, and turning it on reaches only its own components.
        /// Unity also sends OnDisable and reaches active children.
        /// </summary>
        public void SetActive(bool value)
        {
            bool enable = value && !activeSelf;
            activeSelf = value;
            if (enable) SendMessage("OnEnable");
        }

        public void SendMessage(string methodName, object value = null) { foreach (Component c in components.ToArray()) c.SendMessage(methodName, value); }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => gameObject.Tree().SelectMany(g => g.components.OfType<T>()).ToArray();

        // A string value is converted to the parameter's type.
        public void SendMessage(string methodName, object value = null)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            ParameterInfo[] p = m.GetParameters();
            object result = m.Invoke(this, p.Length == 0 ? null : new[] { value is string s ? Convert.ChangeType(s, p[0].ParameterType) : value });
            if (result is IEnumerator routine) (this as MonoBehaviour)?.StartCoroutine(routine);
        }
    }

    public class Behaviour : Component { public bool enabled = true; }

    public class MonoBehaviour : Behaviour
    {
        internal static List<IEnumerator> routines = new List<IEnumerator>();

        public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) routines.Add(routine); }

        // One frame; true while a coroutine waits on something but a timer.
        public static bool Frame()
        {
            foreach (IEnumerator r in routines.ToArray())
            {
                if (r.Current is WWW w && !w.isDone || r.Current is WaitForSeconds s && DateTime.Now < s.until) continue;
                if (!r.MoveNext()) routines.Remove(r);
            }
            return routines.Any(r => !(r.Current is WaitForSeconds));
        }
    }

    public class WaitForSeconds
    {
        internal DateTime until;
        public WaitForSeconds(float seconds) { until = DateTime.Now.AddSeconds(seconds); }
    }

    public class WWW
    {
        static HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        Task<string> download;
        public WWW(string url) { download = url.StartsWith("file:") ? Task.Run(() => File.ReadAllText(new Uri(url).LocalPath)) : client.GetStringAsync(url); }
        public bool isDone => download.IsCompleted;
        public string text => download.IsCompletedSuccessfully ? download.Result : "";
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this process, unlike Unity, which keeps them between
        /// runs.
        /// </summary>
        static Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static string GetString(string key) => prefs.GetValueOrDefault(key) as string ?? "";
        public static int GetInt(string key) => prefs.GetValueOrDefault(key) is int i ? i : 0;
        public static float GetFloat(string key) => prefs.GetValueOrDefault(key) is float f ? f : 0;
        public static void SetString(string key, string value) => prefs[key] = value;
        public static void SetInt(string key, int value) => prefs[key] = value;
        public static void SetFloat(string key, float value) => prefs[key] = value;
    }

    public static class Application { public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url); }

    public enum ScreenOrientation { Portrait, LandscapeLeft }

    public static class Screen { public static ScreenOrientation orientation; }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }
    public class Text : Graphic { public string text = ""; }
    public class Image : Graphic { public Sprite sprite; }
    public class Button : Behaviour { }
    public class InputField : Behaviour { public string text { get; set; } = ""; }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        static Scene active;
        public static Scene GetActiveScene() => active;

        // build makes the objects and sets their fields.
        public static void LoadScene(string name, Action build)
        {
            GameObject.all.Clear();
            MonoBehaviour.routines.Clear();
            active.name = name;
            build();
            // Only objects active now are awoken. One that starts inactive never gets Awake or
            // Start here, even when turned on later, while Unity runs both on its first
            // activation.
            Component[] live = Object.FindObjectsOfType<Component>();
            foreach (string method in new[] { "Awake", "OnEnable", "Start" })
                foreach (Component c in live) c.SendMessage(method);
        }
    }
}
