// Stand-in for Unity's UnityEngine.Input and KeyCode: the mouse and keys hold what the start sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A,
        S,
        Y,
    }

    public static class Input
    {
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static readonly HashSet<int> buttonsUp = new HashSet<int>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        /// <summary>In pixels from the bottom left; the setter is for the start.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool GetMouseButton(int button)
        {
            return buttonsHeld.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return buttonsUp.Contains(button);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>Stand-in only, for the start: presses or releases a mouse button (GetMouseButtonUp holds
        /// for the rest of the frame).</summary>
        public static void SetMouseButton(int button, bool down)
        {
            if (down)
                buttonsHeld.Add(button);
            else if (buttonsHeld.Remove(button))
                buttonsUp.Add(button);
        }

        /// <summary>Stand-in only, for the start: a key goes down or up in this frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            (down ? keysDown : keysUp).Add(key);
        }

        internal static void EndFrame()
        {
            buttonsUp.Clear();
            keysDown.Clear();
            keysUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            buttonsHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
