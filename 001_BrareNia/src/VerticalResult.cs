using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// The foot of the perpendicular from a point to a segment.
    /// </summary>
    internal class VerticalResult
    {
        /// <summary>
        /// True when the foot lies on the segment, ends included.
        /// </summary>
        public bool HasFoundPerpendicular { get; set; }

        public float Distance { get; set; }

        public Vector3 VerticalPoint { get; set; }
    }
}
