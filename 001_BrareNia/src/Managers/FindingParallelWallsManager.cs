using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// Finds the other face of a physical wall: walls of other rooms that run parallel to the
    /// wall, no further than the wall thickness from it, and beside it for part of its length.
    /// </summary>
    internal static class FindingParallelWallsManager
    {
        /// <summary>
        /// Sine of the largest angle between two walls still taken as parallel.
        /// </summary>
        private const double _ParallelSine = 0.01;

        public static List<GaiaWall> FindWalls(GaiaWall wall, int maxWidth, List<GaiaRoom> rooms)
        {
            List<GaiaWall> result = new List<GaiaWall>();
            Vector3 start = wall.StartingPoint.ToVector3();
            Vector3 end = wall.EndingPoint.ToVector3();
            Vector2 direction = new Vector2(end.x - start.x, end.z - start.z);
            float length = direction.magnitude;
            if (length == 0f)
                return result;
            direction = direction / length;

            foreach (GaiaRoom room in rooms)
            {
                if (room == wall.Room)
                    continue;
                foreach (GaiaWall other in room.GetWalls())
                {
                    Vector3 otherStart = other.StartingPoint.ToVector3();
                    Vector3 otherEnd = other.EndingPoint.ToVector3();
                    Vector2 otherDirection = new Vector2(otherEnd.x - otherStart.x, otherEnd.z - otherStart.z).normalized;
                    if (Math.Abs(Cross(direction, otherDirection)) > _ParallelSine)
                        continue;

                    // Distance between the lines, and where the other wall lies along this one.
                    Vector2 toStart = new Vector2(otherStart.x - start.x, otherStart.z - start.z);
                    Vector2 toEnd = new Vector2(otherEnd.x - start.x, otherEnd.z - start.z);
                    if (Math.Abs(Cross(direction, toStart)) > maxWidth)
                        continue;
                    float along1 = Dot(direction, toStart);
                    float along2 = Dot(direction, toEnd);
                    if (Math.Min(length, Math.Max(along1, along2)) - Math.Max(0f, Math.Min(along1, along2)) > 0f)
                        result.Add(other);
                }
            }
            return result;
        }

        private static float Cross(Vector2 a, Vector2 b)
        {
            return a.x * b.y - a.y * b.x;
        }

        private static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }
    }
}
