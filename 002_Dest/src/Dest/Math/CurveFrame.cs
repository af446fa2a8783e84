/*
 * Groups one curve sample's position with its tangent, normal and binormal vectors.
 */
namespace Dest.Math
{
    using UnityEngine;

    public struct CurveFrame
    {
        public Vector3 Position;
        public Vector3 Tangent;
        public Vector3 Normal;
        public Vector3 Binormal;
    }
}
