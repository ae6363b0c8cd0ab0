// Stand-in for UnityEngine.Time (Unity engine): a fixed 30 frames per second of game time.
namespace UnityEngine
{
    public class Time
    {
        internal const float FrameStep = 1f / 30f;
        internal static double now;          // scaled game time at this frame
        static double unscaledNow;
        static float scale = 1f;

        public static float deltaTime { get; private set; } = FrameStep;

        public static float unscaledDeltaTime => FrameStep;

        // One fixed step per frame, as long as the frame's scaled time (none while timeScale is 0).
        public static float fixedDeltaTime => deltaTime;

        public static float time => (float)now;

        public static float realtimeSinceStartup => (float)unscaledNow;

        public static int frameCount { get; private set; }

        public static float timeScale
        {
            get => scale;
            set => scale = value < 0f ? 0f : value;
        }

        internal static void BeginFrame()
        {
            frameCount++;
            deltaTime = FrameStep * scale;
            now += deltaTime;
            unscaledNow += FrameStep;
        }

        internal static void Reset()
        {
            now = unscaledNow = 0;
            scale = 1f;
            frameCount = 0;
            deltaTime = FrameStep;
        }
    }
}
