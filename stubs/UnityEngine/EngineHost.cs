// Stand-in for the Unity engine's player loop: the API through which the host program and the
// tests drive the engine stand-in (scene building, frames, pause/quit, object listing).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_ResourcesPath;
        static readonly Stopwatch s_Clock = new Stopwatch();
        static TimeSpan s_LastFrame;

        // Called with the scene's name when a scene loads: it builds the scene's objects.
        public static Action<string> SceneBuilder;

        // Scene names by build index, for SceneManager.LoadScene(int).
        public static readonly List<string> BuildScenes = new List<string>();

        // Exceptions the engine caught and logged (from messages, coroutines, Invoke).
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // Errors and exceptions logged through Debug.
        public static int ErrorCount;

        // URLs the game asked Application.OpenURL to open.
        public static readonly List<string> OpenedUrls = new List<string>();

        // Set by Application.Quit.
        public static bool QuitRequested;

        public static string ResourcesPath
        {
            get { return s_ResourcesPath ?? Path.Combine(Application.DefaultBaseDirectory, "Resources"); }
            set { s_ResourcesPath = value; }
        }

        public static string PersistentDataPath
        {
            get { return Application.persistentDataPath; }
            set { Application.persistentDataPath = value; PlayerPrefs.ClearCache(); }
        }

        public static string DataPath
        {
            get { return Application.dataPath; }
            set { Application.dataPath = value; }
        }

        public static string StreamingAssetsPath
        {
            get { return Application.streamingAssetsPath; }
            set { Application.streamingAssetsPath = value; }
        }

        public static NetworkReachability InternetReachability
        {
            get { return Application.internetReachability; }
            set { Application.internetReachability = value; }
        }

        // Destroys all objects and clears the engine's state so a test can start afresh.
        public static void Reset()
        {
            EngineRuntime.Reset();
            Time.Reset();
            PlayerPrefs.ClearCache();
            Resources.Reset();
            SceneManagement.SceneManager.Reset();
            Exceptions.Clear();
            OpenedUrls.Clear();
            ErrorCount = 0;
            QuitRequested = false;
            Input.EndFrame();
            s_Clock.Reset();
            s_LastFrame = TimeSpan.Zero;
        }

        // Loads a scene now: SceneManager.LoadScene outside a frame.
        public static void LoadScene(string name)
        {
            SceneManagement.SceneManager.LoadScene(name);
        }

        // As the engine does at scene load: null serialized references of the components created
        // since the last load get the scene's object or a blank one; then the new objects wake.
        public static void FillSerializedReferences()
        {
            EngineRuntime.FillSerializedReferences();
        }

        // Awake and OnEnable for an active object (and its children) that has not woken yet.
        public static void Wake(GameObject go)
        {
            EngineRuntime.Wake(go);
        }

        // A prefab: an object outside the scene (never woken, never found) that Instantiate clones.
        public static GameObject NewPrefab(string name, params Type[] components)
        {
            bool saved = EngineRuntime.s_CreatingAsset;
            EngineRuntime.s_CreatingAsset = true;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                EngineRuntime.s_CreatingAsset = saved;
            }
        }

        // What Resources.Load returns for this path (a prefab, a sprite, a text asset...).
        public static void RegisterResource(string path, Object asset)
        {
            Resources.s_Registered[path] = asset;
        }

        // One frame: time advances by dt; pending Starts, Update, coroutines, LateUpdate,
        // end-of-frame coroutines, Invoke timers, then the destroy queue and scene loads.
        public static void RunFrame(float dt)
        {
            EngineRuntime.RunFrame(dt);
            Input.EndFrame();
            s_LastFrame = s_Clock.Elapsed;
        }

        // One frame advanced by the real time elapsed since the last one.
        public static void RunFrame()
        {
            if (!s_Clock.IsRunning) s_Clock.Start();
            TimeSpan now = s_Clock.Elapsed;
            float dt = (float)(now - s_LastFrame).TotalSeconds;
            RunFrame(dt);
        }

        // Runs frames of dt for that many seconds, sleeping so that as much wall-clock time passes.
        public static void Run(float seconds, float dt = 0.1f)
        {
            if (dt <= 0f) dt = 0.1f;
            if (!s_Clock.IsRunning) s_Clock.Start();
            Stopwatch sw = Stopwatch.StartNew();
            int frames = Math.Max(1, (int)Math.Round(seconds / dt));
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                RunFrame(dt);
                double due = (i + 1) * (double)dt;
                double ahead = due - sw.Elapsed.TotalSeconds;
                if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
            }
        }

        // Destroys now what Destroy queued (the engine does it at the end of the frame).
        public static void ProcessDestroyQueue()
        {
            EngineRuntime.ProcessDestroyQueue();
        }

        // The application loses (true) or regains (false) the foreground.
        public static void Pause(bool paused)
        {
            if (paused)
            {
                Application.isFocused = false;
                EngineRuntime.Broadcast("OnApplicationFocus", false);
                EngineRuntime.Broadcast("OnApplicationPause", true);
            }
            else
            {
                EngineRuntime.Broadcast("OnApplicationPause", false);
                Application.isFocused = true;
                EngineRuntime.Broadcast("OnApplicationFocus", true);
            }
        }

        // The application quits: OnApplicationQuit, then every object is destroyed and the
        // preferences are saved.
        public static void Quit()
        {
            EngineRuntime.Broadcast("OnApplicationQuit", null);
            EngineRuntime.DestroyAll();
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        // The mouse button went down or up during the next frame.
        public static void SetMouseButton(int button, bool down, Vector2 position)
        {
            if (button < 0 || button > 2) return;
            Input.mousePosition = position;
            if (down) Input.s_ButtonDown[button] = true;
            else Input.s_ButtonUp[button] = true;
        }

        // Every live scene object, in creation order.
        public static IEnumerable<GameObject> AllObjects
        {
            get { return new List<GameObject>(EngineRuntime.SceneObjects()); }
        }

        // The scene's root objects, in sibling order.
        public static IEnumerable<GameObject> RootObjects
        {
            get { return new List<GameObject>(EngineRuntime.RootObjects()); }
        }

        // Calls an engine message (OnMouseDown...) on every behaviour of the object, any access.
        public static bool SendMessage(GameObject go, string methodName, object value = null)
        {
            bool received = false;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (EngineRuntime.SendMessageTo(mb, methodName, value)) received = true;
            return received;
        }
    }
}
