using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// A point on one side of a mark's box; PositionType is the side, and so the direction in
    /// which the nearest wall is looked for.
    /// </summary>
    public class BoxPoint
    {
        public Vector3 Point { get; set; }

        public DirectionType PositionType { get; set; }
    }

    /// <summary>
    /// A box point and the point where its direction meets the nearest room wall.
    /// </summary>
    public class BoxPointToLine
    {
        public Vector3 BoxPoint { get; set; }

        public Vector3 LinePoint { get; set; }
    }
}
