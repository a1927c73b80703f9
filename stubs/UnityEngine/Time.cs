// Stand-in for UnityEngine.Time (Unity 4 API): simulated time, a fixed step per frame of the Host loop.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Fixed at 1/60 here; in Unity deltaTime is the measured time of each frame.
        /// </summary>
        public static float deltaTime { get { return 1f / 60; } }
        public static float time { get { return Host.ticks * deltaTime; } }
    }
}
