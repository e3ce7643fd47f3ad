// Stand-in for UnityEngine.Time: StandIn.Engine moves it on by a fixed step per frame, scaled by timeScale.
namespace UnityEngine
{
    public static class Time
    {
        internal static double now;

        public static float time { get { return (float)now; } }

        public static float deltaTime { get; internal set; } = StandIn.Engine.FrameStep;

        public static float unscaledDeltaTime { get { return StandIn.Engine.FrameStep; } }

        public static float fixedDeltaTime { get; set; } = StandIn.Engine.FrameStep;

        public static float timeScale { get; set; } = 1f;
    }
}
