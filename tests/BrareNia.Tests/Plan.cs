using System.Collections.Generic;
using BrareNia;
using UnityEngine;

namespace BrareNia.Tests
{
    /// <summary>
    /// Builds plans the way the client does: plan points are x/z with y = 0.
    /// </summary>
    internal static class Plan
    {
        public static Vector3 P(float x, float z)
        {
            return new Vector3(x, 0f, z);
        }

        /// <summary>
        /// The far-off flag the client passes when a room is not started from an opening.
        /// </summary>
        public static List<Vector3> NoFlags()
        {
            return new List<Vector3> { new Vector3(-1000000, -1000000, -1000000) };
        }

        public static Specification3 Spec(int length, int width, int height)
        {
            return new Specification3 { Length = length, Width = width, Height = height };
        }

        /// <summary>
        /// An open room of two walls: (0,0) to (400,0) to (400,300).
        /// </summary>
        public static DrawingEnginee OpenRoom(List<IReDoUndoStatus> statuses = null)
        {
            DrawingEnginee engine = DrawingEnginee.CreateInstance(null, null, statuses == null ? null : statuses.Add);
            engine.Start(P(0, 0), P(400, 0), NoFlags());
            GaiaRoom room = engine.Result.CurrentRoom;
            engine.AddPointToRoom(room, room.GetLastPoint(), P(400, 300));
            return engine;
        }

        /// <summary>
        /// A closed 400 x 300 room; its walls run (0,0) (400,0) (400,300) (0,300).
        /// </summary>
        public static DrawingEnginee Rectangle(List<IReDoUndoStatus> statuses = null)
        {
            DrawingEnginee engine = OpenRoom(statuses);
            GaiaRoom room = engine.Result.CurrentRoom;
            engine.CloseRoom(room, room.GetLastPoint(), P(0, 300));
            return engine;
        }

        public static GaiaWall Wall(DrawingEnginee engine, int index)
        {
            return engine.Result.CurrentRoom.GetWalls()[index];
        }

        public static float Length(GaiaWall wall)
        {
            return Vector3.Distance(wall.StartingPoint.ToVector3(), wall.EndingPoint.ToVector3());
        }
    }
}
