// Stand-in for UnityEngine.Time, driven by the host's frame loop so a run is repeatable (the engine cannot be had here).
namespace UnityEngine
{
    /// <summary>
    /// Keeps clock values the host sets each frame; deltaTime returns the fixed step inside fixed
    /// updates, as in Unity.
    /// </summary>
    public static class Time
    {
        internal static float scaledDelta, unscaledDelta, fixedStep = 0.02f;
        internal static bool inFixed;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get { return time - EngineHost.levelLoadTime; } }
        public static int frameCount { get; internal set; }
        public static float deltaTime { get { return inFixed ? fixedStep : scaledDelta; } }
        public static float unscaledDeltaTime { get { return unscaledDelta; } }
        public static float fixedDeltaTime { get { return fixedStep; } set { fixedStep = value; } }
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static float timeScale { get; set; } = 1f;
    }
}
