// Stand-in for Unity's UnityEngine.Input and KeyCode: the mouse holds what the start sets; no key is pressed.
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
            return false;
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return false;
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

        internal static void EndFrame()
        {
            buttonsUp.Clear();
        }

        internal static void Reset()
        {
            EndFrame();
            buttonsHeld.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
