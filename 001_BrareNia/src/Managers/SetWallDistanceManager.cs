using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// Gives a wall a measured length. The wall keeps its start and direction and its end point
    /// moves. The next wall moves along with it, keeping its own length and direction, unless that
    /// would change a wall already measured; the wall after it takes up the difference.
    /// </summary>
    internal class SetWallDistanceManager
    {
        /// <summary>
        /// Lengths closer than this are the same, in plan units.
        /// </summary>
        private const float _Epsilon = 0.01f;

        private readonly GaiaRoom _room;
        private readonly GaiaWall _wall;
        private readonly int _distance;

        public SetWallDistanceManager(GaiaRoom room, GaiaWall wall, int distance)
        {
            _room = room;
            _wall = wall;
            _distance = distance;
        }

        public void SetWallDistance()
        {
            if (_distance <= 0)
                throw new DrawingEngineeException("墙的长度必须大于0.");

            Vector3 start = _wall.StartingPoint.ToVector3();
            Vector3 end = _wall.EndingPoint.ToVector3();
            Vector3 direction = new Vector3(end.x - start.x, 0f, end.z - start.z).normalized;
            Vector3 target = start + direction * _distance;
            Vector3 offset = new Vector3(target.x - end.x, 0f, target.z - end.z);

            List<GaiaWall> walls = _room.GetWalls();
            Dictionary<GaiaWall, float> lengths = walls.ToDictionary(t => t, t => Length(t));

            List<GaiaPoint> movedPoints = new List<GaiaPoint> { _wall.EndingPoint };
            GaiaWall nextWall = _room.GetNextWall(_wall);
            if (nextWall != null && nextWall.EndingPoint != _wall.StartingPoint)
            {
                GaiaWall afterNextWall = _room.GetNextWall(nextWall);
                if (afterNextWall != _wall && (afterNextWall == null || afterNextWall.MeasureDistance == null))
                    movedPoints.Add(nextWall.EndingPoint);
            }
            movedPoints.ForEach(t => t.MoveTo(t.ToVector3() + offset));

            _wall.MeasureDistance = _distance;
            // A wall whose length changed no longer has the length it was measured at.
            foreach (GaiaWall wall in walls)
            {
                if (wall != _wall && Math.Abs(Length(wall) - lengths[wall]) > _Epsilon)
                    wall.MeasureDistance = null;
            }

            List<GaiaWall> allWalls = _room.DataContext.GetWalls();
            foreach (GaiaWall wall in walls.Where(t => movedPoints.Contains(t.StartingPoint) || movedPoints.Contains(t.EndingPoint)))
            {
                if (Length(wall) <= _Epsilon)
                    throw new DrawingEngineeException("墙的长度不能为0.");
                foreach (GaiaWall other in allWalls)
                {
                    if (other != wall && wall.StartingPoint.ToVector3().CheckLineIntersection(wall.EndingPoint.ToVector3(),
                        other.StartingPoint.ToVector3(), other.EndingPoint.ToVector3()))
                        throw new DrawingEngineeException("墙体出现交叉.");
                }
            }
        }

        private static float Length(GaiaWall wall)
        {
            Vector3 start = wall.StartingPoint.ToVector3();
            Vector3 end = wall.EndingPoint.ToVector3();
            return new Vector2(end.x - start.x, end.z - start.z).magnitude;
        }
    }
}
