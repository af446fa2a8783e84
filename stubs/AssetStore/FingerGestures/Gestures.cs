// Stand-in for the FingerGestures asset-store package: the gesture objects its recognizers hand to
// the OnTap/OnDrag/OnPinch/OnLongPress handlers. The start fills them from its touch input.
using UnityEngine;

public enum ContinuousGesturePhase
{
    Started,
    Updated,
    Ended
}

public class Gesture
{
    /// <summary>Screen position of the gesture (pixels).</summary>
    public Vector2 Position { get; set; }
}

/// <summary>A gesture that lasts over several frames: Started, then Updated, then Ended.</summary>
public class ContinuousGesture : Gesture
{
    public ContinuousGesturePhase Phase { get; set; }
}

public class DragGesture : ContinuousGesture
{
    /// <summary>Screen movement since the last update (pixels).</summary>
    public Vector2 DeltaMove { get; set; }
}

public class PinchGesture : ContinuousGesture
{
    /// <summary>Change of the finger gap since the last update: above zero spreads, below zero pinches.</summary>
    public float Delta { get; set; }
}

public class TapGesture : Gesture
{
}

public class LongPressGesture : Gesture
{
}
