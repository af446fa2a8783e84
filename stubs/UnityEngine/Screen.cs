// Stand-in for Unity's UnityEngine.Screen: the screen size in pixels, as the start sets it.
namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>The setters are for the start.</summary>
        public static int width { get; set; } = 1024;
        public static int height { get; set; } = 768;
    }
}
