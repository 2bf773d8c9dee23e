// Stand-in for UnityEngine.SceneManagement: the host registers a builder per scene name (the engine cannot be had here).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool IsValid() { return name != null; }
    }

    public static class SceneManager
    {
        static readonly List<string> order = new List<string>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOperation;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        // The host's side: the builder creates the scene's objects when the scene is loaded.
        public static void RegisterScene(string name, Action build) { if (!builders.ContainsKey(name)) order.Add(name); builders[name] = build; }
        public static Scene GetActiveScene() { return active; }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        /// <summary>
        /// The mode is ignored: the load always runs through LoadNow, which clears the scene and
        /// reports Single. In Unity, Additive keeps the scenes already loaded.
        /// </summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!builders.ContainsKey(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings"); return; }
            pending = sceneName;
        }
        public static void LoadScene(int sceneBuildIndex) { LoadScene(order[sceneBuildIndex]); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            LoadScene(sceneName, mode);
            return pendingOperation = new AsyncOperation();
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(order[sceneBuildIndex]); }

        // Loads at once (the host's first scene) or at the end of the frame that asked for it.
        public static void LoadNow(string sceneName)
        {
            pending = null;
            EngineHost.ClearScene(false);
            active = new Scene { name = sceneName, buildIndex = order.IndexOf(sceneName) };
            EngineHost.Build(builders[sceneName]);
            if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
            sceneLoaded?.Invoke(active, LoadSceneMode.Single);
        }
        internal static void RunPendingLoad() { if (pending != null) LoadNow(pending); }
        internal static void ResetAll() { pending = null; pendingOperation = null; active = default; }
    }
}
