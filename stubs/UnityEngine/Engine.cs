// A stand-in for the Unity engine, not the engine itself: the host's side (scenes, frames, the
// clock and input) and the messages that Unity sends to scripts by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// What the Unity player does around the scripts; the start and the tests drive it.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Scene builders by build index; each makes the scene's objects, wired as the inspector would.
        /// </summary>
        public static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<GameObject> toDestroy = new List<GameObject>();
        internal static bool building;
        internal static int? levelToLoad;
        internal static int frame;
        internal static double clock;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        static Engine() => PlayerPrefs.Open(Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "block-puzzle", "prefs.txt"));

        /// <summary>
        /// A fresh engine: no objects, the clock at 0, nobody signed in, the prefs of the given file.
        /// </summary>
        public static void Reset(string prefsFile)
        {
            foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) Kill(go);
            coroutines.Clear();
            toDestroy.Clear();
            levelToLoad = null;
            frame = 0;
            clock = 0;
            Input.touches = new Touch[0];
            Input.mousePosition = Vector3.zero;
            Input.keysDown.Clear();
            Social.Reset();
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>
        /// Builds the scene; its objects get Awake and OnEnable once the whole scene is built.
        /// </summary>
        public static void LoadScene(int index)
        {
            building = true;
            scenes[index]();
            building = false;
            foreach (var go in objects.Where(g => g.transform.parent == null && g.activeSelf).ToArray()) Activate(go);
        }

        /// <summary>
        /// One frame: Start where due, FixedUpdate, Update, coroutines, animators, then destroys.
        /// </summary>
        public static void Frame()
        {
            frame++;
            clock += 0.02;
            foreach (var b in Running<MonoBehaviour>().ToArray())
                if (b.on && !b.started)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var b in Running<MonoBehaviour>().ToArray()) if (b.on) Send(b, message);
            foreach (var c in coroutines.ToArray()) if (c.Due) c.Step();
            coroutines.RemoveAll(c => c.stopped);
            foreach (var a in Running<Animator>().ToArray()) if (a.on) a.Step();
            foreach (var go in toDestroy.ToArray()) Kill(go);
            toDestroy.Clear();
            Input.keysDown.Clear();
            if (levelToLoad is int level)
            {
                levelToLoad = null;
                foreach (var go in objects.Where(g => g.transform.parent == null && !g.kept).ToArray()) Kill(go);
                LoadScene(level);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++) Frame();
        }

        /// <summary>
        /// Keeps a built object as an asset: it gets no messages and no raycast hits; Instantiate
        /// copies it into the scene.
        /// </summary>
        public static GameObject Prefab(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            return go;
        }

        static IEnumerable<T> Running<T>() where T : Behaviour =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).Where(b => b.on && b.enabled);

        internal static void Activate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!b.awake)
                {
                    b.awake = true;
                    Send(b, "Awake");
                }
                if (b.enabled && !b.on)
                {
                    b.on = true;
                    Send(b, "OnEnable");
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Activate(child.gameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().Where(b => b.on).ToArray())
            {
                b.on = false;
                (b as MonoBehaviour)?.StopAllCoroutines();
                Send(b, "OnDisable");
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Deactivate(child.gameObject);
        }

        /// <summary>
        /// Runs OnDisable where the object is active, then takes it and its children out of the scene.
        /// </summary>
        static void Kill(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            go.transform.Attach(null);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) MarkDestroyed(child.gameObject);
        }

        static void Send(Behaviour b, string message)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message,
                    BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method != null) Try(() => method.Invoke(b, null));
        }

        /// <summary>
        /// As in Unity, a script's exception is logged and the frame goes on.
        /// </summary>
        internal static void Try(Action action)
        {
            try { action(); }
            catch (Exception e) { Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
        }
    }

    public class Coroutine
    {
        internal readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        internal bool stopped;
        int resumeFrame;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool Due => !stopped && Engine.frame >= resumeFrame && Engine.clock >= resumeAt - 1e-6;

        /// <summary>
        /// null waits for the next frame, WaitForSeconds for the game clock.
        /// </summary>
        internal void Step()
        {
            bool more = false;
            Engine.Try(() => more = routine.MoveNext());
            if (!more)
            {
                stopped = true;
                return;
            }
            resumeFrame = Engine.frame + 1;
            resumeAt = Engine.clock + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// The fixed frame step.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum TouchPhase { Began, Moved }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        /// <summary>
        /// Set by the host.
        /// </summary>
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        /// <summary>
        /// The host presses a key for the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);
    }

    /// <summary>
    /// Languages not listed here are Unknown.
    /// </summary>
    public enum SystemLanguage { English, Russian, Ukrainian, Unknown }

    public static class Application
    {
        /// <summary>
        /// From the system's UI culture, as LANG sets it.
        /// </summary>
        public static SystemLanguage systemLanguage =>
            Enum.TryParse(CultureInfo.CurrentUICulture.EnglishName.Split(' ')[0], out SystemLanguage language)
                ? language : SystemLanguage.Unknown;

        /// <summary>
        /// No browser here: the link is written to the console.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("Opened link: " + url);

        /// <summary>
        /// Loads the scene at the end of the frame.
        /// </summary>
        public static void LoadLevel(int index) => Engine.levelToLoad = index;
    }
}
