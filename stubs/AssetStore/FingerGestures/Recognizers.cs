// Stand-in for the FingerGestures asset-store package's gesture recognizers: components that send a
// gesture, as a message, to the scripts of their object. The code only switches them on and off; the
// start turns its touch input into gestures and hands them to Raise.
using UnityEngine;

public class GestureRecognizer : MonoBehaviour
{
    /// <summary>The message the gesture is sent as, e.g. "OnDrag" or "OnDoubleDrag".</summary>
    public string EventMessageName;
    /// <summary>How many fingers the gesture takes.</summary>
    public int RequiredFingerCount = 1;

    /// <summary>Sends gesture to the scripts of this object; false when the recognizer is off.</summary>
    public bool Raise(Gesture gesture)
    {
        if (!enabled || !gameObject.activeInHierarchy)
            return false;
        gameObject.SendMessage(EventMessageName, gesture);
        return true;
    }
}

public class DragRecognizer : GestureRecognizer
{
    public DragRecognizer()
    {
        EventMessageName = "OnDrag";
    }
}

public class TapRecognizer : GestureRecognizer
{
    public TapRecognizer()
    {
        EventMessageName = "OnTap";
    }
}

public class LongPressRecognizer : GestureRecognizer
{
    public LongPressRecognizer()
    {
        EventMessageName = "OnLongPress";
    }
}

public class PinchRecognizer : GestureRecognizer
{
    public PinchRecognizer()
    {
        EventMessageName = "OnPinch";
        RequiredFingerCount = 2;
    }
}
