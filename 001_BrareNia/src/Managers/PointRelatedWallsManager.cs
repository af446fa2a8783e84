using System.Collections.Generic;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// For each side point of a mark's box, the nearest point straight out from that side on a
    /// wall of the room: the ends of the mark's dimension lines.
    /// </summary>
    internal class PointRelatedWallsManager
    {
        private readonly GaiaRoom _room;
        private readonly List<BoxPoint> _boxPoints;

        public PointRelatedWallsManager(GaiaRoom room, List<BoxPoint> boxPoints)
        {
            _room = room;
            _boxPoints = boxPoints;
        }

        /// <summary>
        /// One result per box point that faces a wall, in the order of the box points.
        /// </summary>
        public List<BoxPointToLine> GetPointWallDistances()
        {
            List<BoxPointToLine> result = new List<BoxPointToLine>();
            List<GaiaWall> walls = _room.GetWalls();
            foreach (BoxPoint boxPoint in _boxPoints)
            {
                Vector2 origin = new Vector2(boxPoint.Point.x, boxPoint.Point.z);
                Vector2 direction = Direction(boxPoint.PositionType);
                float nearest = float.MaxValue;
                foreach (GaiaWall wall in walls)
                {
                    float distance;
                    if (Hit(origin, direction, wall, out distance) && distance < nearest)
                        nearest = distance;
                }
                if (nearest == float.MaxValue)
                    continue;
                Vector2 linePoint = origin + direction * nearest;
                result.Add(new BoxPointToLine
                {
                    BoxPoint = boxPoint.Point,
                    LinePoint = new Vector3(linePoint.x, boxPoint.Point.y, linePoint.y)
                });
            }
            return result;
        }

        /// <summary>
        /// Up and Donw look along +z and -z, Left and Right along -x and +x.
        /// </summary>
        private static Vector2 Direction(DirectionType type)
        {
            switch (type)
            {
                case DirectionType.Up:
                    return new Vector2(0f, 1f);
                case DirectionType.Donw:
                    return new Vector2(0f, -1f);
                case DirectionType.Left:
                    return new Vector2(-1f, 0f);
                default:
                    return new Vector2(1f, 0f);
            }
        }

        /// <summary>
        /// Where the ray from origin meets the wall, as a distance along the ray.
        /// </summary>
        private static bool Hit(Vector2 origin, Vector2 direction, GaiaWall wall, out float distance)
        {
            distance = 0f;
            Vector2 start = new Vector2(wall.StartingPoint.X, wall.StartingPoint.Z);
            Vector2 end = new Vector2(wall.EndingPoint.X, wall.EndingPoint.Z);
            Vector2 segment = end - start;
            float denominator = direction.x * segment.y - direction.y * segment.x;
            if (denominator == 0f)
                return false;
            Vector2 toStart = start - origin;
            float t = (toStart.x * segment.y - toStart.y * segment.x) / denominator;
            float u = (toStart.x * direction.y - toStart.y * direction.x) / denominator;
            if (t < 0f || u < 0f || u > 1f)
                return false;
            distance = t;
            return true;
        }
    }
}
