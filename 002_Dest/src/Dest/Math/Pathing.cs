/*
 * Declares a position-tangent pair and enums choosing open or closed splines and the plane they
 * lie in.
 */
namespace Dest.Math
{
    using UnityEngine;

    public struct PositionTangent
    {
        public Vector3 Position;
        public Vector3 Tangent;
    }

    public enum SplineTypes
    {
        Open,
        Closed
    };

    public enum SplinePlaneTypes
    {
        XZ,
        XY,
        YZ
    };
}
