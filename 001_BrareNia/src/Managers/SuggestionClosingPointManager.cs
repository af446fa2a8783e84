using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace BrareNia
{
    /// <summary>
    /// Finds corners that close an open room square: from the last point straight along one axis,
    /// then straight along the other to the first point. A corner is offered only when both new
    /// walls would be legal for CloseRoom.
    /// </summary>
    internal class SuggestionClosingPointManager
    {
        private readonly DataContext _dataContext;
        private readonly GaiaRoom _room;
        private readonly Vector3 _firstPoint;
        private readonly Vector3 _lastPoint;

        public SuggestionClosingPointManager(DataContext dataContext, GaiaRoom room, Vector3 firstPoint, Vector3 lastPoint)
        {
            _dataContext = dataContext;
            _room = room;
            _firstPoint = firstPoint;
            _lastPoint = lastPoint;
        }

        /// <summary>
        /// At most two corners, the one turning along x last first.
        /// </summary>
        public List<Vector3> GetSuggestionPoints()
        {
            List<Vector3> result = new List<Vector3>();
            Vector3[] corners =
            {
                new Vector3(_lastPoint.x, _lastPoint.y, _firstPoint.z),
                new Vector3(_firstPoint.x, _lastPoint.y, _lastPoint.z)
            };
            foreach (Vector3 corner in corners)
            {
                if (IsClosingCorner(corner) && !result.Contains(corner))
                    result.Add(corner);
            }
            return result;
        }

        private bool IsClosingCorner(Vector3 corner)
        {
            // A corner on the first or last point would make a wall of no length.
            if (_firstPoint.CheckPointInSegment(_firstPoint, corner) || _lastPoint.CheckPointInSegment(_lastPoint, corner))
                return false;

            foreach (GaiaWall wall in _dataContext.GetWalls())
            {
                Vector3 start = wall.StartingPoint.ToVector3();
                Vector3 end = wall.EndingPoint.ToVector3();
                if (start.CheckLineIntersection(end, _lastPoint, corner) ||
                    start.CheckLineIntersection(end, corner, _firstPoint) ||
                    start.CheckPointInSegment(end, corner))
                    return false;
            }

            // The closed room must stay off the outer side of the opening it was started from.
            List<Vector3> polygon = _room.GetPoints().Select(t => t.ToVector3()).ToList();
            polygon.Add(corner);
            return !_room.ClosingFlagPoints.Exists(t => t.IsInPolygon(polygon));
        }
    }
}
