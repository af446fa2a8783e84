// Stand-in for the device's touches: touch lines made into the FingerGestures finger events and gestures.
using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Touch lines in screen pixels (origin bottom left, as Unity's), made into what the FingerGestures
/// recognizers and finger detectors would send: the finger events go to the 2D house anchor, the
/// gestures to every recognizer of the scene that is switched on. Before a press, UICamera.lastHit is
/// set from a ray through the 2D camera (while it draws) and the mouse follows the finger.
/// </summary>
public static class Touch
{
    /// <summary>
    /// Frames a drag or pinch takes between its start and its end.
    /// </summary>
    const int steps = 5;

    /// <summary>
    /// The gap, in pixels, between the two fingers of a two-finger gesture.
    /// </summary>
    const float fingerGap = 40f;

    /// <summary>
    /// Carries out a touch line; false when word names no touch.
    /// </summary>
    public static bool Send(string word, string argument)
    {
        switch (word)
        {
            case "tap":
            case "doubletap":
            case "longpress":
            case "drag":
            case "doubledrag":
            case "pinch":
                break;
            default:
                return false;
        }
        string[] parts = argument.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        float[] n = new float[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            n[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
        }
        switch (word)
        {
            case "tap":
                Press(new Vector2(n[0], n[1]), 1);
                Release(new Vector2(n[0], n[1]));
                Raise("OnTap", new TapGesture { Position = new Vector2(n[0], n[1]) });
                break;
            case "doubletap":
                Press(new Vector2(n[0], n[1]), 1);
                Release(new Vector2(n[0], n[1]));
                Press(new Vector2(n[0], n[1]), 1);
                Release(new Vector2(n[0], n[1]));
                Raise("OnDoubleTap", new TapGesture { Position = new Vector2(n[0], n[1]) });
                break;
            case "longpress":
                // The tap that ends a long press is sent too; the code swallows it.
                Press(new Vector2(n[0], n[1]), 1);
                Player.RunUntilIdle(15, () => false);
                Raise("OnLongPress", new LongPressGesture { Position = new Vector2(n[0], n[1]) });
                Release(new Vector2(n[0], n[1]));
                Raise("OnTap", new TapGesture { Position = new Vector2(n[0], n[1]) });
                break;
            case "drag":
                Drag("OnDrag", new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), 1);
                break;
            case "doubledrag":
                Drag("OnDoubleDrag", new Vector2(n[0], n[1]), new Vector2(n[2], n[3]), 2);
                break;
            case "pinch":
                Pinch(new Vector2(n[0], n[1]), n[2]);
                break;
        }
        Player.Frame();
        return true;
    }

    /// <summary>
    /// Fingers go down at position (the second one fingerGap to the right) and a frame runs.
    /// </summary>
    static void Press(Vector2 position, int fingers)
    {
        Input.mousePosition = position;
        Input.SetMouseButton(0, true);
        UICamera.lastHit = new RaycastHit();
        Camera camera2D = GlobalObject.camera2D;
        if (camera2D != null && camera2D.enabled)
        {
            Physics.Raycast(camera2D.ScreenPointToRay(position), out UICamera.lastHit);
        }
        FingerGestures.Touches.Clear();
        for (int i = 0; i < fingers; i++)
        {
            FingerGestures.Finger finger = new FingerGestures.Finger { Index = i, Position = position + new Vector2(fingerGap * i, 0f) };
            FingerGestures.Touches.Add(finger);
            FingerEvent("OnFingerDown", new FingerDownEvent { Finger = finger, Position = finger.Position });
        }
        Player.Frame();
    }

    /// <summary>
    /// The fingers move to position: the mouse follows, a frame runs, then the finger events.
    /// </summary>
    static void Move(Vector2 position)
    {
        Input.mousePosition = position;
        Player.Frame();
        foreach (FingerGestures.Finger finger in FingerGestures.Touches.ToArray())
        {
            finger.Position = position + new Vector2(fingerGap * finger.Index, 0f);
            FingerEvent("OnFingerMove", new FingerMotionEvent { Finger = finger, Position = finger.Position });
        }
    }

    static void Release(Vector2 position)
    {
        Input.mousePosition = position;
        foreach (FingerGestures.Finger finger in FingerGestures.Touches.ToArray())
        {
            FingerEvent("OnFingerUp", new FingerUpEvent { Finger = finger, Position = finger.Position });
        }
        FingerGestures.Touches.Clear();
        Input.SetMouseButton(0, false);
    }

    static void Drag(string message, Vector2 from, Vector2 to, int fingers)
    {
        Press(from, fingers);
        Raise(message, new DragGesture { Position = from, Phase = ContinuousGesturePhase.Started });
        Vector2 last = from;
        for (int i = 1; i <= steps; i++)
        {
            Vector2 position = from + (to - from) * ((float)i / steps);
            Move(position);
            Raise(message, new DragGesture { Position = position, DeltaMove = position - last, Phase = ContinuousGesturePhase.Updated });
            last = position;
        }
        Raise(message, new DragGesture { Position = to, Phase = ContinuousGesturePhase.Ended });
        Release(to);
    }

    /// <summary>
    /// Two fingers about position spread apart by delta pixels (closer when delta is below zero).
    /// </summary>
    static void Pinch(Vector2 position, float delta)
    {
        Press(position, 2);
        Raise("OnPinch", new PinchGesture { Position = position, Phase = ContinuousGesturePhase.Started });
        for (int i = 1; i <= steps; i++)
        {
            Move(position);
            Raise("OnPinch", new PinchGesture { Position = position, Delta = delta / steps, Phase = ContinuousGesturePhase.Updated });
        }
        Raise("OnPinch", new PinchGesture { Position = position, Phase = ContinuousGesturePhase.Ended });
        Release(position);
    }

    /// <summary>
    /// The gesture goes to every recognizer sending this message that is switched on.
    /// </summary>
    static void Raise(string message, Gesture gesture)
    {
        foreach (GameObject holder in Scene.gestureObjects)
        {
            foreach (GestureRecognizer recognizer in holder.GetComponents<GestureRecognizer>())
            {
                if (recognizer.EventMessageName == message && recognizer.RequiredFingerCount == FingerCount(gesture))
                {
                    recognizer.Raise(gesture);
                }
            }
        }
    }

    static int FingerCount(Gesture gesture)
    {
        return gesture is PinchGesture || FingerGestures.Touches.Count > 1 ? 2 : 1;
    }

    /// <summary>
    /// Finger events reach the 2D house anchor while its recognizers are on, as its detectors send them.
    /// </summary>
    static void FingerEvent(string message, FingerEvent fingerEvent)
    {
        GameObject anchor = GlobalObject.houseAnchor;
        TapRecognizer tap = anchor == null ? null : anchor.GetComponent<TapRecognizer>();
        if (tap != null && tap.enabled && anchor.activeInHierarchy)
        {
            anchor.SendMessage(message, fingerEvent);
        }
    }
}
