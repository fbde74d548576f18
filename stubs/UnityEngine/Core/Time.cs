// Stand-in for the Unity engine (UnityEngine): Time, advanced by Host.Step.
namespace UnityEngine
{
    public static class Time
    {
        internal static float scaledDelta;
        internal static bool inFixedStep;
        public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : scaledDelta; } }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        /// <summary>
        /// Takes any value; Unity rejects scales outside 0 to 100.
        /// </summary>
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            scaledDelta = unscaledDeltaTime = time = unscaledTime = realtimeSinceStartup = 0;
            frameCount = 0;
            inFixedStep = false;
            fixedDeltaTime = 0.02f;
            timeScale = 1f;
        }
    }
}
