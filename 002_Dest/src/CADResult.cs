/*
 * Holds a plan result as plain settable properties: a house name, a text field, rooms that each
 * carry a name and wall list, landmarks, and exterior walls, each wall given by interior begin and
 * end coordinates.
 */
using System.Collections.Generic;

public class CADResult
{
    public CADResult() { }
    public string lispContext { get; set; }
    public string HouseName { get; set; }
    /// <summary>
    /// The constructor sets nothing, so this list and the two below start as null until a caller
    /// assigns them.
    /// </summary>
    public List<CADRoom> Rooms { get; set; }
    public List<CADLandMark> LandMarks { get; set; }
    public List<CADWall> ExteriorWalls { get; set; }
}

public class CADRoom
{
    public CADRoom() { }

    public string RoomName { get; set; }
    /// <summary>
    /// Starts null as well; assign a list before adding walls.
    /// </summary>
    public List<CADWall> Walls { get; set; }
}

public class CADWall
{
    public CADWall() { }
    public double interiorBeginX { get; set; }
    public double interiorBeginY { get; set; }
    public double interiorEndX { get; set; }
    public double interiorEndY { get; set; }
}

public class CADLandMark
{
    public CADLandMark() { }
    public int CurrentType { get; set; }
    public double CentralX { get; set; }
    public double CentralY { get; set; }
    public int CurrentLen { get; set; }
    public int CurrentWidth { get; set; }
    public int RotationAngle { get; set; }

}
