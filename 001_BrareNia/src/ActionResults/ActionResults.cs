/*
 * Result objects that engine operations fill in rather than letting exceptions escape. Invoke runs
 * an action and records on a CommonActionResult either success or the innermost exception and its
 * message. Each subclass adds what one kind of operation reports back, such as the attachment,
 * wall, room or points it touched. Most setters are internal, so code in this assembly fills them
 * in and callers only read them.
 */
using System;
using System.Collections.Generic;
using BrareNia.Attachment;

namespace BrareNia.ActionResults
{
    public static class ActionResultExtesion
    {
        /// <summary>
        /// Exceptions are caught and stored rather than rethrown, so callers must check IsSuccess
        /// after the call.
        /// </summary>
        public static void Invoke(this CommonActionResult actionResult, Action action)
        {
            try
            {
                action();
                // Clearing both error fields matters when one result object is passed to Invoke
                // more than once, so an earlier failure does not linger after a success.
                actionResult.IsSuccess = true;
                actionResult.ErrorMessage = null;
                actionResult.Exception = null;
            }
            catch (Exception ex)
            {
                // Walks to the innermost exception. For example, a TargetInvocationException
                // wrapping an ArgumentException reports the ArgumentException and its message.
                while (ex.InnerException != null)
                    ex = ex.InnerException;

                actionResult.IsSuccess = false;
                actionResult.ErrorMessage = ex.Message;
                actionResult.Exception = ex;
            }
        }
    }

    public class CommonActionResult
    {
        public bool IsSuccess { get; internal set; }
        public string ErrorMessage { get; internal set; }
        public Exception Exception { get; internal set; }
    }

    public class AddPointToLineActionResult : CommonActionResult
    {
        /// <summary>
        /// Not initialised here, so it stays null until the operation assigns it.
        /// </summary>
        public List<UnityEngine.Vector3> SuggestionClosingPoints { get; internal set; }
    }

    public class IsPointInRoomResult : CommonActionResult
    {
        public bool IsInRoom { get; internal set; }
    }

    public class ManagerWallMarkResult : CommonActionResult
    {
        public WallMark AffactedWallMark { get; internal set; }
    }

    public class ManagerBeamResult : CommonActionResult
    {
        public Beam AffactedBeam { get; internal set; }
    }

    public class ManagerCommentResult : CommonActionResult
    {
        public Comment AffactedComment { get; internal set; }
    }

    public class ManagerRoomFloorMarkResult : CommonActionResult
    {
        public RoomFloorMark AffactedRoomFloorMark { get; internal set; }
    }

    public class ManagerDoubleFaceAttachment : CommonActionResult
    {
        public DoubleFaceAttachment Attachment { get; internal set; }
        /// <summary>
        /// 受影响的增体.
        /// </summary>
        public List<GaiaWall> AffactedWalls { get; internal set; }

        /// <summary>
        /// Starts AffactedWalls as an empty list, so the operation can add walls and callers can
        /// iterate without a null check.
        /// </summary>
        public ManagerDoubleFaceAttachment()
        {
            AffactedWalls = new List<GaiaWall>();
        }
    }

    public class GetRelatedWallsResult : CommonActionResult
    {
        /// <summary>
        /// Not initialised here, so it stays null until the operation assigns it.
        /// </summary>
        public List<BoxPointToLine> Results { get; internal set; }
    }

    public class ReplaceGUIDActionResult : CommonActionResult
    {
        public string NewDataContextXmlString { get; set; }
    }

    public class SetWallDistanceActionResult : CommonActionResult
    {
        public GaiaWall NextWall { get; set; }

        public bool AreAllWallsDistancesSet { get; set; }
    }

    public class StartDrawingResult : CommonActionResult
    {
        public GaiaWall AffactedWall { get; internal set; }

        public BrareNia.Attachment.DoubleFaceAttachment AffatedDoor { get; internal set; }
        public GaiaRoom AffactedRoom { get; internal set; }
    }
}
