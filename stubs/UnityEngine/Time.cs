// Stand-in for Unity's UnityEngine.Time: every frame of Player lasts deltaTime, a fixed step.
namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The setter is for the start.</summary>
        public static float deltaTime { get; set; } = 1f / 30f;

        /// <summary>Kept in double so that many fixed steps add up without drift.</summary>
        internal static double elapsed;

        public static int frameCount { get; internal set; }
    }
}
