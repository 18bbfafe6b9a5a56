// Stand-in for the Unity engine, which is not rebuilt here: only the members the game's scripts
// call, plus Engine, through which a host (the example or a test) creates the scene, steps frames
// and reads the record of log lines and Java calls.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, Android }
    public enum KeyCode { None, Escape }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new();
        internal static readonly List<(MonoBehaviour target, string method, float at)> invokes = new();
        /// <summary>Every log line and every call into Java, in order.</summary>
        public static readonly List<string> Record = new();
        /// <summary>What the Java side answers, by method or field name.</summary>
        public static readonly Dictionary<string, object> Answers = new();

        internal static void Write(string line)
        {
            Console.WriteLine(line);
            Record.Add(line);
        }

        /// <summary>One frame: Start for each live component not yet started, then Update for
        /// each live one, then each Invoke that has come due.</summary>
        public static void Step(float deltaTime, KeyCode key = KeyCode.None)
        {
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.down = key;
            foreach (var c in Live()) if (!c.started) { c.started = true; c.Send("Start"); }
            foreach (var c in Live()) c.Send("Update");
            foreach (var due in invokes.FindAll(i => i.at <= Time.time))
            {
                invokes.Remove(due);
                if (due.target) due.target.Send(due.method);
            }
            Input.down = KeyCode.None;
        }

        static List<MonoBehaviour> Live()
        {
            var live = new List<MonoBehaviour>();
            foreach (var g in objects) live.AddRange(g.components.FindAll(c => c));
            return live;
        }

        /// <summary>Back to the start: the scene unloaded, record, answers, prefs, clock and
        /// platform cleared.</summary>
        public static void Reset()
        {
            foreach (var g in objects) Object.DestroyImmediate(g);
            objects.Clear();
            invokes.Clear();
            Record.Clear();
            Answers.Clear();
            PlayerPrefs.values.Clear();
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.WindowsEditor;
        }
    }

    public class Object
    {
        internal bool destroyed;

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static void DestroyImmediate(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject g) g.components.ForEach(c => c.destroyed = true);
        }

        public static void DontDestroyOnLoad(Object target) { }
    }

    public class GameObject : Object
    {
        internal readonly List<MonoBehaviour> components = new();
        public string name;

        public GameObject(string name)
        {
            this.name = name;
            Engine.objects.Add(this);
        }

        /// <summary>Adds the component and runs its Awake at once, as Unity does.</summary>
        public T AddComponent<T>() where T : MonoBehaviour, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            c.Send("Awake");
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.Find(g => g && g.name == name);

        public void SendMessage(string methodName, object value)
        {
            foreach (var c in components.FindAll(c => c)) c.Send(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public string name { get => gameObject.name; set => gameObject.name = value; }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);

        // Unity finds its messages by name, private ones included.
        internal void Send(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1;
    }

    public static class Input
    {
        internal static KeyCode down;
        public static bool GetKeyDown(KeyCode key) => key == down;
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; }
        public static void Quit() => Engine.Write("Application.Quit()");
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Write($"{message}");
        public static void LogError(object message) => Engine.Write("error: " + message);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, object> values = new();
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static string GetString(string key) => values.TryGetValue(key, out var v) && v is string s ? s : "";
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    // Only imported by the game's scripts; nothing of it is called.
    public static class SceneManager { }
}
