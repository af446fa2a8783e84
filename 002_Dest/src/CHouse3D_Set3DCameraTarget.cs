using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Aims the 3D orbit camera at a set of plan points: the orbit target (CHouse3D._3DTarget) goes to
/// the centre of their bounds and the camera stands the given distance from it.
/// </summary>
public class CHouse3D_Set3DCameraTarget : MonoBehaviour
{
    /// <summary>
    /// points and distance are in plan units; missing and deleted points are left out, and with
    /// none left nothing changes. The target keeps its height and the camera keeps its yaw and
    /// pitch.
    /// </summary>
    public void SetCameraTargetPosition(List<RoomPointDto> points, float distance)
    {
        if (points == null || CHouse3D.cHouse3D == null || CHouse3D.cHouse3D._3DTarget == null)
        {
            return;
        }
        bool isHave = false;
        float minX = 0, maxX = 0, minY = 0, maxY = 0;
        foreach (RoomPointDto point in points)
        {
            if (point == null || point.DeleteStatus == 1)
            {
                continue;
            }
            if (!isHave || point.x < minX) minX = point.x;
            if (!isHave || point.x > maxX) maxX = point.x;
            if (!isHave || point.y < minY) minY = point.y;
            if (!isHave || point.y > maxY) maxY = point.y;
            isHave = true;
        }
        if (!isHave)
        {
            return;
        }

        // Plan x/y are the scene's x/z, scaled down by exceptNum.
        Transform target = CHouse3D.cHouse3D._3DTarget.transform;
        target.position = new Vector3((minX + maxX) / 2f / ShareMethods.exceptNum, target.position.y, (minY + maxY) / 2f / ShareMethods.exceptNum);

        if (GlobalObject.camera3D == null)
        {
            return;
        }
        Transform cameraTransform = GlobalObject.camera3D.transform;
        Quaternion rotation = cameraTransform.rotation;
        TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        if (orbit != null)
        {
            // The orbit turns about the new centre, so an earlier pan is dropped.
            orbit.ResetPanning();
            rotation = Quaternion.Euler(orbit.idealPitch, orbit.idealYaw, 0f);
            orbit.idealDistance = distance / ShareMethods.exceptNum;
        }
        cameraTransform.rotation = rotation;
        cameraTransform.position = target.position - rotation * Vector3.forward * (distance / ShareMethods.exceptNum);
    }
}
