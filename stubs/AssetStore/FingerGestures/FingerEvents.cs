// Stand-in for the FingerGestures asset-store package: the per-finger events handed to
// OnFingerDown/OnFingerUp/OnFingerMove, and FingerGestures.Touches. The start fills them.
using System.Collections.Generic;
using UnityEngine;

public static class FingerGestures
{
    public class Finger
    {
        /// <summary>0 for the first finger down, 1 for the second, ...</summary>
        public int Index { get; set; }
        /// <summary>Current screen position (pixels).</summary>
        public Vector2 Position { get; set; }
    }

    /// <summary>The fingers touching the screen now.</summary>
    public static readonly List<Finger> Touches = new List<Finger>();
}

public class FingerEvent
{
    public FingerGestures.Finger Finger { get; set; }
    public Vector2 Position { get; set; }
}

public class FingerDownEvent : FingerEvent
{
}

public class FingerUpEvent : FingerEvent
{
}

public class FingerMotionEvent : FingerEvent
{
}
