// Stand-in for the Unity engine's UnityEngine.SceneManagement (SceneManager, Scene,
// LoadSceneMode) and UnityEngine.AsyncOperation: loading a scene hands it to the host's scene
// builder (EngineHost.SceneBuilder) at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal string m_SceneName;
        bool m_IsDone;
        bool m_AllowSceneActivation = true;

        public bool isDone { get { return m_IsDone; } }

        // A scene load that is held back waits at 0.9, as the engine's does.
        public float progress { get { return m_IsDone ? 1f : 0.9f; } }

        public int priority { get; set; }

        public bool allowSceneActivation
        {
            get { return m_AllowSceneActivation; }
            set { m_AllowSceneActivation = value; }
        }

        public event Action<AsyncOperation> completed;

        internal void Complete()
        {
            m_IsDone = true;
            Action<AsyncOperation> c = completed;
            if (c != null) c(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly string m_Name;
        readonly int m_BuildIndex;

        internal Scene(string name, int buildIndex)
        {
            m_Name = name;
            m_BuildIndex = buildIndex;
        }

        public string name { get { return m_Name; } }
        public int buildIndex { get { return m_BuildIndex; } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }

        public GameObject[] GetRootGameObjects()
        {
            return new List<GameObject>(EngineRuntime.RootObjects()).ToArray();
        }
    }

    public class SceneManager
    {
        static Scene s_Active;

        /// <summary>
        /// This is at most 1 here, because only one scene is tracked. Unity counts every loaded
        /// scene, including additive ones.
        /// </summary>
        public static int sceneCount { get { return s_Active.isLoaded ? 1 : 0; } }

        public static Scene GetActiveScene() { return s_Active; }

        internal static void SetActiveScene(string name)
        {
            s_Active = new Scene(name, EngineHost.BuildScenes.IndexOf(name));
            Time.MarkLevelLoad();
        }

        internal static void Reset() { s_Active = default(Scene); }

        static string NameOf(int sceneBuildIndex)
        {
            if (sceneBuildIndex >= 0 && sceneBuildIndex < EngineHost.BuildScenes.Count) return EngineHost.BuildScenes[sceneBuildIndex];
            throw new ArgumentException("Scene with build index " + sceneBuildIndex + " is not in the build.");
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // mode is ignored, so an Additive load is requested like a Single one. On an Additive
            // load, Unity keeps the scenes already loaded.
            EngineRuntime.RequestSceneLoad(sceneName);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex)); }

        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            // mode is ignored here too, so an Additive request replaces the scene as Single would.
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = sceneName;
            EngineRuntime.AddSceneOperation(op);
            return op;
        }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex)); }
    }
}
