// Stand-in for the Unity engine, not Unity itself: the host that loads scenes and runs frames,
// script lifecycles and coroutines. A start program registers the scenes and feeds it input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Advertisements;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool initialized;
        private static int frame;
        internal static double now;
        internal static string sceneName, pendingScene;

        public const float FrameTime = 1f / 60f;

        /// <summary>Set by Application.Quit.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>Every live GameObject, kept ones included.</summary>
        public static IEnumerable<GameObject> Objects => objects.ToArray();

        /// <summary>Points Application.persistentDataPath at another folder, before a launch.</summary>
        public static void SetSaveFolder(string path)
        {
            Application.persistentDataPath = path;
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// Starts the game as a new launch: everything of a former run is gone, saved values are
        /// read again, and the [RuntimeInitializeOnLoadMethod] methods run before the first scene,
        /// once per process.
        /// </summary>
        public static void Launch(string firstScene)
        {
            foreach (GameObject go in objects.ToArray())
                DestroyNow(go);
            coroutines.Clear();
            destroyQueue.Clear();
            now = 0;
            Time.timeScale = 1f;
            HasQuit = false;
            PlayerPrefs.Load();
            Social.Reset();
            Advertisement.Reset();
            Billing.Reset();
            if (!initialized)
            {
                initialized = true;
                foreach (MethodInfo m in Assembly.Load("Assembly-CSharp").GetTypes()
                    .SelectMany(t => t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    .Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>()?.loadType == RuntimeInitializeLoadType.BeforeSceneLoad))
                    m.Invoke(null, null);
            }
            LoadScene(firstScene);
        }

        /// <summary>Runs frames of FrameTime for a span of seconds.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / FrameTime); i > 0 && !HasQuit; i--)
                Frame(FrameTime);
        }

        /// <summary>The pointer goes down at a screen point, seen by the next frame.</summary>
        public static void PointerDown(Vector2 point)
        {
            Input.pressed = true;
            Input.mousePosition = point;
        }

        public static void PointerUp(Vector2 point)
        {
            Input.released = true;
            Input.mousePosition = point;
        }

        public static void PressKey(KeyCode key)
        {
            Input.key = key;
        }

        /// <summary>
        /// One frame: Start for scripts that have not started, Update, coroutines, OnGUI, the
        /// end-of-frame coroutines, then destroys and scene switches.
        /// </summary>
        public static void Frame(float seconds)
        {
            frame++;
            now += seconds * Time.timeScale;
            foreach (MonoBehaviour s in LiveScripts().Where(s => !s.started))
            {
                s.started = true;
                if (Call(s, "Start") is IEnumerator routine)
                    s.StartCoroutine(routine);
            }
            foreach (MonoBehaviour s in LiveScripts())
                Call(s, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.frame < frame && !(c.routine.Current is WaitForEndOfFrame) && now >= c.until)
                    Step(c);
            }
            foreach (MonoBehaviour s in LiveScripts())
                Call(s, "OnGUI");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.routine.Current is WaitForEndOfFrame)
                    Step(c);
            }
            foreach (Object o in destroyQueue.ToArray())
                DestroyNow(o);
            destroyQueue.Clear();
            foreach (AsyncOperation op in loads.ToArray())
            {
                op.progress = Math.Max(op.progress, 0.9f);
                if (op.allowSceneActivation)
                {
                    op.progress = 1f;
                    pendingScene = op.sceneName;
                }
            }
            Input.pressed = Input.released = false;
            Input.key = KeyCode.None;
            if (pendingScene != null)
                LoadScene(pendingScene);
        }

        /// <summary>
        /// Destroys all but the kept objects, builds the scene, then runs Awake on every new script
        /// once the whole scene is built and wired.
        /// </summary>
        private static void LoadScene(string name)
        {
            pendingScene = null;
            loads.Clear();
            foreach (GameObject go in objects.ToArray())
            {
                if (!Root(go).keep)
                    DestroyNow(go);
            }
            sceneName = name;
            int first = objects.Count;
            scenes[name]();
            foreach (GameObject go in objects.Skip(first).ToArray())
            {
                foreach (MonoBehaviour s in go.components.OfType<MonoBehaviour>().ToArray())
                    Call(s, "Awake");
            }
        }

        private static GameObject Root(GameObject go)
        {
            return ReferenceEquals(go.transform.parent, null) ? go : Root(go.transform.parent.gameObject);
        }

        private static IEnumerable<MonoBehaviour> LiveScripts()
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray();
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            o.destroyed = true;
            if (o is GameObject go)
            {
                objects.Remove(go);
                foreach (GameObject child in objects.Where(c => ReferenceEquals(c.transform.parent, go.transform)).ToArray())
                    DestroyNow(child);
                foreach (Component c in go.components.ToArray())
                    DestroyNow(c);
                return;
            }
            // A texture or other asset has nothing more to release.
            if (!(o is Component component))
                return;
            component.gameObject.components.Remove(component);
            if (component is MonoBehaviour s)
            {
                coroutines.RemoveAll(c => ReferenceEquals(c.owner, s));
                Call(s, "OnDestroy");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        /// <summary>Runs a coroutine to its next yield; it ends with its object.</summary>
        private static void Step(Coroutine c)
        {
            bool more = false;
            if (!c.owner.IsDestroyed && c.owner.gameObject.activeInHierarchy)
            {
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                }
            }
            if (!more)
            {
                coroutines.Remove(c);
                return;
            }
            c.frame = frame;
            c.until = c.routine.Current is WaitForSeconds wait ? now + wait.seconds : 0;
        }

        /// <summary>Calls a method by name at any access level; an exception is logged, as the engine does.</summary>
        internal static object Call(object target, string name)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            try
            {
                return m?.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }
    }

    public static class Time
    {
        /// <summary>Scaled time: it stands still while timeScale is 0.</summary>
        public static float time => (float)Engine.now;

        public static float timeScale { get; set; } = 1f;
    }

    public static class Input
    {
        internal static bool pressed, released;
        internal static KeyCode key;

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && released;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && Input.key == key;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public sealed class AsyncOperation
    {
        internal string sceneName;

        /// <summary>Stops at 0.9 while allowSceneActivation is false.</summary>
        public float progress { get; internal set; }

        public bool allowSceneActivation { get; set; } = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return new Scene { name = Engine.sceneName };
        }
    }
}
