// A plain stand-in for the Unity host: runs the frames, input, saved state and scene loading for the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(float time, Object owner, Action action)> later = new List<(float, Object, Action)>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static IReadOnlyList<GameObject> Objects => objects;

        /// <summary>
        /// Unity calls Awake as soon as a script is added to an active object, but here Awake and
        /// Start wait for the next Frame, and FixedUpdate runs once per frame whatever the step.
        /// </summary>
        public static void Frame(float deltaTime, params string[] held)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.Hold(held);
            foreach (var script in Live<MonoBehaviour>().Where(s => !s.awoken))
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (var script in Live<MonoBehaviour>().Where(s => s.awoken && !s.started))
            {
                script.started = true;
                Send(script, "Start");
            }
            Message("FixedUpdate");
            Physics.Step(deltaTime);
            Message("Update");
            foreach (var item in later.Where(i => i.time <= Time.time).ToList())
            {
                later.Remove(item);
                if (!item.owner.gone)
                    item.action();
            }
            foreach (var routine in routines.Where(r => r.frame < Time.frameCount).ToList())
                Run(routine);
        }

        public static GameObject Prefab(GameObject template)
        {
            objects.RemoveAll(template.Tree().Contains);
            return template;
        }

        public static void Clear()
        {
            foreach (var gameObject in objects.ToList())
                Object.Destroy(gameObject);
            later.Clear();
            routines.Clear();
        }

        public static T Set<T>(T target, params object[] pathsAndValues)
        {
            for (var pair = 0; pair < pathsAndValues.Length; pair += 2)
            {
                object owner = target;
                var parts = ((string)pathsAndValues[pair]).Split('.');
                var value = pathsAndValues[pair + 1];
                for (var i = 0; i < parts.Length; i++)
                {
                    var name = parts[i].Split('[', ']');
                    var field = Serialized(owner.GetType()).First(f => f.Name == name[0]);
                    var last = i == parts.Length - 1;
                    if (name.Length == 1)
                    {
                        field.SetValue(owner, last ? value : field.GetValue(owner) ?? Activator.CreateInstance(field.FieldType, true));
                        owner = field.GetValue(owner);
                        continue;
                    }
                    var index = int.Parse(name[1]);
                    var type = field.FieldType.IsArray ? field.FieldType.GetElementType() : field.FieldType.GetGenericArguments()[0];
                    var list = (IList)field.GetValue(owner);
                    if (field.FieldType.IsArray && (list == null || list.Count <= index))
                    {
                        var grown = Array.CreateInstance(type, index + 1);
                        list?.CopyTo(grown, 0);
                        list = grown;
                    }
                    list ??= (IList)Activator.CreateInstance(field.FieldType);
                    while (list.Count <= index)
                        list.Add(null);
                    field.SetValue(owner, list);
                    list[index] = last ? value : list[index] ?? Activator.CreateInstance(type, true);
                    owner = list[index];
                }
            }
            return target;
        }

        internal static IEnumerable<FieldInfo> Serialized(Type type)
        {
            for (; type != null; type = type.BaseType)
                foreach (var field in type.GetFields(Members))
                    if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                        yield return field;
        }

        internal static List<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static void Message(string message)
        {
            foreach (var script in Live<MonoBehaviour>().Where(s => s.started))
                Send(script, message);
        }

        internal static void Send(MonoBehaviour target, string message, params object[] args)
        {
            if (target.gone || !target.gameObject.activeInHierarchy)
                return;
            for (var type = target.GetType(); type != null; type = type.BaseType)
            {
                var method = type.GetMethod(message, Members);
                if (method != null)
                {
                    method.Invoke(target, args);
                    return;
                }
            }
        }

        internal static void Later(Object owner, float delay, Action action) => later.Add((Time.time + delay, owner, action));

        internal static Coroutine Run(Coroutine routine)
        {
            routines.Remove(routine);
            var waiting = routine.routine.Current is Coroutine wait && !wait.done;
            if (!routine.owner.gone && (waiting || routine.routine.MoveNext()))
                routines.Add(routine);
            else
                routine.done = true;
            return routine;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Hold(string[] words)
        {
            before = held;
            held = new HashSet<string>(words.Where(w => !w.Contains('=')));
            axes.Clear();
            foreach (var axis in words.Where(w => w.Contains('=')).Select(w => w.Split('=')))
                axes[axis[0]] = float.Parse(axis[1], CultureInfo.InvariantCulture);
        }

        public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
        public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
        public static bool GetKeyUp(KeyCode key) => before.Contains(key.ToString()) && !held.Contains(key.ToString());
        /// <summary>
        /// Returns the value typed for this frame, 0 if none, without the smoothing or the -1 to 1
        /// range that Unity gives button-driven axes.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public enum KeyCode
    {
        A,
        D,
        Space,
        LeftControl,
        LeftShift
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory for this run, unlike Unity, which keeps them between
        /// sessions.
        /// </summary>
        private static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        /// <summary>
        /// Only sends OnApplicationQuit to started scripts and does not end the process, unlike a
        /// Unity player build, which closes.
        /// </summary>
        public static void Quit() => Engine.Message("OnApplicationQuit");
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static readonly List<Action> Builders = new List<Action>();

        /// <summary>
        /// Clears everything, including pending Invoke calls and coroutines, and builds the scene
        /// at once, whereas Unity completes the load on the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.Clear();
            Builders[sceneBuildIndex]();
        }
    }
}
