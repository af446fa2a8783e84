// Stand-in for the orbit camera of the FingerGestures asset-store package's toolbox (TBOrbit), as this
// code uses it on the 3D camera: a drag turns the camera about its target (while isrotate), a pinch
// moves it nearer or farther, a two-finger drag pans; each frame the camera is placed from yaw, pitch,
// distance and pan offset and looks at the target.
using UnityEngine;

public class TBOrbit : MonoBehaviour
{
    public Transform target;
    /// <summary>Drags turn the camera only while true.</summary>
    public bool isrotate = true;

    public float idealYaw;
    public float idealPitch;
    public float minPitch = -20f;
    public float maxPitch = 90f;
    public float minDistance = 1f;
    public float maxDistance = 50f;
    /// <summary>Degrees per pixel of drag.</summary>
    public float yawSensitivity = 0.2f;
    public float pitchSensitivity = 0.2f;
    /// <summary>Distance per unit of pinch delta.</summary>
    public float pinchZoomSensitivity = 0.02f;
    /// <summary>World units per pixel of two-finger drag.</summary>
    public float panningSensitivity = 0.01f;

    public float idealDistance = 10f;
    Vector3 idealPanOffset = Vector3.zero;
    float pitch;

    /// <summary>The pitch (degrees) the camera was last placed with.</summary>
    public float Pitch { get { return pitch; } }

    void Start()
    {
        // Keep the camera where it stands, turned towards the target.
        if (target == null)
            return;
        Vector3 offset = transform.position - target.position;
        idealDistance = offset.magnitude;
        if (idealDistance <= 0f)
            return;
        idealPitch = (float)(System.Math.Asin(offset.y / idealDistance) * 180.0 / System.Math.PI);
        idealYaw = (float)(System.Math.Atan2(-offset.x, -offset.z) * 180.0 / System.Math.PI);
    }

    void Update()
    {
        if (target == null)
            return;
        idealPitch = System.Math.Max(minPitch, System.Math.Min(maxPitch, idealPitch));
        idealDistance = System.Math.Max(minDistance, System.Math.Min(maxDistance, idealDistance));
        pitch = idealPitch;
        Quaternion rotation = Quaternion.Euler(pitch, idealYaw, 0f);
        transform.rotation = rotation;
        transform.position = target.position + idealPanOffset - rotation * Vector3.forward * idealDistance;
    }

    /// <summary>Puts the camera back on its target.</summary>
    public void ResetPanning()
    {
        idealPanOffset = Vector3.zero;
    }

    void OnDrag(DragGesture gesture)
    {
        if (!enabled || !isrotate || gesture.Phase != ContinuousGesturePhase.Updated)
            return;
        idealYaw += gesture.DeltaMove.x * yawSensitivity;
        idealPitch -= gesture.DeltaMove.y * pitchSensitivity;
    }

    void OnPinch(PinchGesture gesture)
    {
        if (!enabled || gesture.Phase != ContinuousGesturePhase.Updated)
            return;
        idealDistance -= gesture.Delta * pinchZoomSensitivity;
    }

    void OnDoubleDrag(DragGesture gesture)
    {
        if (!enabled || gesture.Phase != ContinuousGesturePhase.Updated)
            return;
        Quaternion rotation = Quaternion.Euler(pitch, idealYaw, 0f);
        idealPanOffset -= (rotation * Vector3.right * gesture.DeltaMove.x + rotation * Vector3.up * gesture.DeltaMove.y) * panningSensitivity;
    }
}
