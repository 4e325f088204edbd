// Stand-in for the Unity engine's UnityEngine.Time (core module): the frame clock, advanced by
// EngineHost's frame loop.
namespace UnityEngine
{
    public class Time
    {
        static double s_Time;
        static double s_UnscaledTime;
        static float s_DeltaTime;
        static float s_UnscaledDeltaTime;
        static float s_TimeScale = 1f;
        static int s_FrameCount;

        public static float time { get { return (float)s_Time; } }
        public static float timeSinceLevelLoad { get { return (float)(s_Time - s_LevelLoadTime); } }
        public static float unscaledTime { get { return (float)s_UnscaledTime; } }
        /// <summary>
        /// Moves only in frame steps here; Unity reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup { get { return (float)s_UnscaledTime; } }
        public static float deltaTime { get { return s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return s_UnscaledDeltaTime; } }
        /// <summary>
        /// Unsmoothed here; Unity averages recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return s_DeltaTime; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 0.3333333f;
        public static int frameCount { get { return s_FrameCount; } }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        static double s_LevelLoadTime;

        internal static void Advance(float dt)
        {
            // maximumDeltaTime never caps dt in this stub, unlike Unity.
            if (dt < 0f) dt = 0f;
            s_FrameCount++;
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * s_TimeScale;
            s_UnscaledTime += (double)dt;
            s_Time += (double)dt * s_TimeScale;
        }

        internal static double timeAsDouble { get { return s_Time; } }
        internal static double realtimeAsDouble { get { return s_UnscaledTime; } }

        internal static void MarkLevelLoad() { s_LevelLoadTime = s_Time; }

        internal static void Reset()
        {
            s_Time = 0.0;
            s_UnscaledTime = 0.0;
            s_DeltaTime = 0f;
            s_UnscaledDeltaTime = 0f;
            s_TimeScale = 1f;
            s_FrameCount = 0;
            s_LevelLoadTime = 0.0;
        }
    }
}
