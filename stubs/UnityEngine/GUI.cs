// Stand-in for Unity's immediate-mode drawing: GL, GUI, GUISkin, GUIStyle, GUIStyleState and GUIUtility.
// Nothing is drawn; GUI.Button is never pressed.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Color(Color c) { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
    }

    public static class GUI
    {
        static GUISkin skinValue = new GUISkin();

        /// <summary>Setting null goes back to the default skin, as in Unity.</summary>
        public static GUISkin skin
        {
            get { return skinValue; }
            set { skinValue = value ?? new GUISkin(); }
        }

        public static bool Button(Rect position, string text)
        {
            return false;
        }

        public static void Label(Rect position, string text)
        {
        }
    }

    public sealed class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
    }

    public sealed class GUIStyle
    {
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    public sealed class GUIStyleState
    {
        public Color textColor { get; set; } = Color.black;
    }

    public static class GUIUtility
    {
        public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
        {
        }
    }
}
