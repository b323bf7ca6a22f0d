// Stand-in for UnityEngine.Time: clocks advanced by Engine.Tick, one step a frame.
namespace UnityEngine
{
    public static class Time
    {
        internal static double timeValue;
        internal static float deltaTimeValue;
        internal static float unscaledDeltaTimeValue;
        internal static double realtimeValue;
        internal static int frameCountValue;

        public static float time { get { return (float)timeValue; } }
        public static float deltaTime { get { return deltaTimeValue; } }
        public static float unscaledDeltaTime { get { return unscaledDeltaTimeValue; } }
        public static float realtimeSinceStartup { get { return (float)realtimeValue; } }
        public static int frameCount { get { return frameCountValue; } }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float seconds)
        {
            frameCountValue++;
            unscaledDeltaTimeValue = seconds;
            deltaTimeValue = seconds * timeScale;
            timeValue += deltaTimeValue;
            realtimeValue += seconds;
        }

        internal static void Reset()
        {
            timeValue = realtimeValue = 0.0;
            deltaTimeValue = unscaledDeltaTimeValue = 0f;
            frameCountValue = 0;
            timeScale = 1f;
        }
    }
}
