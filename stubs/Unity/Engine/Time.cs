// Engine stand-in: UnityEngine.Time (advanced by EngineLoop.RunFrame).
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// This clock counts from the initialization of Time, not from player startup as in Unity.
        /// </summary>
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static double s_Time, s_UnscaledTime;

        public static float time => (float)s_Time;
        public static double unscaledTimeAsDouble => s_UnscaledTime;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float realtimeSinceStartup => (float)s_Clock.Elapsed.TotalSeconds;
        public static double realtimeSinceStartupAsDouble => s_Clock.Elapsed.TotalSeconds;

        internal static void Advance(float dt)
        {
            if (dt < 0f) dt = 0f;
            frameCount++;
            unscaledDeltaTime = dt;
            deltaTime = System.Math.Min(dt, maximumDeltaTime) * timeScale;
            s_Time += deltaTime;
            s_UnscaledTime += dt;
        }
    }
}
