// A stand-in for the Unity engine, written for running this project's scripts off Unity: frame time, advanced by EngineHost.Tick.
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch sClock = Stopwatch.StartNew();
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get { return time; } }
        public static float fixedDeltaTime { get; set; } = 0.02f;
        internal static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            time += dt;
            frameCount++;
        }
    }
}
