// Stand-in for UnityEngine's Time: clocks advanced by EngineLoop.Frame, not by the wall clock.
namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        internal static double s_Realtime;
        internal static float s_Delta;
        internal static float s_Unscaled;
        internal static int s_FrameCount;
        internal static bool s_InFixed;
        private static float s_TimeScale = 1f;
        private static float s_FixedDeltaTime = 0.02f;

        public static float time
        {
            get { return (float)s_Time; }
        }

        public static float deltaTime
        {
            get { return s_InFixed ? s_FixedDeltaTime : s_Delta; }
        }

        public static float unscaledDeltaTime
        {
            get { return s_Unscaled; }
        }

        public static float fixedDeltaTime
        {
            get { return s_FixedDeltaTime; }
            set { s_FixedDeltaTime = value; }
        }

        public static float timeScale
        {
            get { return s_TimeScale; }
            set { s_TimeScale = value < 0f ? 0f : value; }
        }

        public static float realtimeSinceStartup
        {
            // Changes only when a frame advances it, whereas Unity's value follows the real clock,
            // even within one frame.
            get { return (float)s_Realtime; }
        }

        public static int frameCount
        {
            get { return s_FrameCount; }
        }
    }
}
