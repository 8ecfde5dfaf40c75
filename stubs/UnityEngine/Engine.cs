// Stand-in for the Unity engine's player loop and its services (UnityEngine.CoreModule,
// InputLegacyModule, SceneManagement): frames in fixed time, messages called by name as Unity
// calls them, coroutines, scenes built by the host, input, PlayerPrefs kept in a file,
// Application and Debug. Calls marked "Stand-in only" are the host's and not Unity's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Stand-in only: the player loop that Unity runs, stepped by the host.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
        }

        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        private static bool loading;

        /// <summary>
        /// Stand-in only: runs one frame. A scene asked for is loaded first; then Start for the
        /// scripts that have not started, Update, the coroutines that are due, and the objects
        /// whose destroy time has come.
        /// </summary>
        public static void Step()
        {
            Time.time += Time.deltaTime;
            if (SceneManager.pending >= 0)
            {
                Load(SceneManager.pending);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                if (behaviour.isEnabled)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.isEnabled && behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Routine routine in routines.ToArray())
            {
                if (routines.Contains(routine) && Time.time >= routine.resumeAt)
                {
                    Resume(routine);
                }
            }
            foreach ((Object obj, float at) destroy in destroys.Where(d => Time.time >= d.at).ToArray())
            {
                destroys.Remove(destroy);
                (destroy.obj as GameObject)?.DestroyNow();
            }
            Input.down.Clear();
        }

        /// <summary>
        /// Ends the current scene's objects, builds the scene of that index from the host's list,
        /// then wakes its active objects, as Unity does once a scene is loaded.
        /// </summary>
        private static void Load(int index)
        {
            SceneManager.pending = -1;
            foreach (Transform root in SceneManager.roots.ToArray())
            {
                root.gameObject.DestroyNow();
            }
            routines.Clear();
            destroys.Clear();
            loading = true;
            SceneManager.scenes[index]();
            loading = false;
            foreach (Transform root in SceneManager.roots.ToArray())
            {
                Sync(root.gameObject);
            }
        }

        internal static IEnumerable<Transform> Tree(Transform transform)
        {
            return new[] { transform }.Concat(transform.children.ToArray().SelectMany(Tree));
        }

        private static List<MonoBehaviour> Behaviours()
        {
            return SceneManager.roots.ToArray().SelectMany(Tree)
                .SelectMany(t => t.GetComponents<MonoBehaviour>()).ToList();
        }

        /// <summary>
        /// Brings the scripts under this object in line with its active state: Awake the first
        /// time and OnEnable when they become active, OnDisable when they stop being so.
        /// Nothing is called while the host is still building a scene.
        /// </summary>
        internal static void Sync(GameObject gameObject)
        {
            if (loading)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.GetComponents<MonoBehaviour>())
            {
                bool active = gameObject.activeInHierarchy;
                if (behaviour.isEnabled == active)
                {
                    continue;
                }
                behaviour.isEnabled = active;
                if (active)
                {
                    if (!behaviour.awoken)
                    {
                        behaviour.awoken = true;
                        Send(behaviour, "Awake");
                    }
                    Send(behaviour, "OnEnable");
                }
                else
                {
                    routines.RemoveAll(r => r.owner == behaviour);
                    Send(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in gameObject.transform.children.ToArray())
            {
                Sync(child.gameObject);
            }
        }

        internal static void Send(MonoBehaviour behaviour, string methodName, object value = null)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            object[] args = method?.GetParameters().Length == 1 ? new[] { value } : null;
            method?.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeAt = Time.time + (wait != null ? wait.seconds : Time.deltaTime);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// Frames are 1/64 s apart, so that time adds up exactly.
    /// </summary>
    public static class Time
    {
        public static float deltaTime => 1f / 64;
        internal static float time { get; set; }
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Stand-in only: the key goes down in the next frame.
        /// </summary>
        public static void Press(KeyCode key) => down.Add(key);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            quitting?.Invoke();
        }
    }

    public static class Debug
    {
        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    /// <summary>
    /// Kept in a plain file, one key=value a line, written at each change.
    /// </summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Stand-in only: the file, set by PLAYERPREFS_FILE; by default in the working directory.
        /// </summary>
        public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

        private static Dictionary<string, string> Read()
        {
            return !File.Exists(path) ? new Dictionary<string, string>()
                : File.ReadAllLines(path).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1]);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Read().TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Stand-in only: the build list; each entry builds its scene's objects in code.
        /// </summary>
        public static List<Action> scenes = new List<Action>();
        internal static readonly List<Transform> roots = new List<Transform>();
        internal static int pending = -1;

        /// <summary>
        /// The scene is loaded at the start of the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        public static Scene GetActiveScene() => new Scene();
    }

    public struct Scene
    {
        public GameObject[] GetRootGameObjects() => SceneManager.roots.Select(t => t.gameObject).ToArray();
    }
}
