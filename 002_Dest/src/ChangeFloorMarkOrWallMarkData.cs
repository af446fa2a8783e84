/// <summary>
/// Plain data carriers with public parameterless constructors and settable properties: angle, size
/// and margin for a door or a named mark, flags for whether undo and redo are available, a mark to
/// add with its type, a tapped mark line with current and changed lengths, and a margin with
/// maximum and minimum numbers.
/// </summary>
public class ChangeGaiaDefaultDoorData
{
    public ChangeGaiaDefaultDoorData() { }

    public int angle { get; set; }

    public int length { get; set; }

    public int width { get; set; }

    public int height { get; set; }

    public int margin { get; set; }
}

/// <summary>
/// Same five numbers as the door data, plus a name.
/// </summary>
public class ChangeFloorMarkOrWallMarkData
{
    public ChangeFloorMarkOrWallMarkData() { }

    public string name { get; set; }

    public int angle { get; set; }

    public int length { get; set; }

    public int width { get; set; }

    public int height { get; set; }

    public int margin { get; set; }
}

public class UndoRedoDisplayStatusData
{
    public UndoRedoDisplayStatusData() { }

    public bool canUndo { get; set; }

    public bool canRedo { get; set; }
}

public class AddMarkData
{
    public AddMarkData() { }
    public int ID { get; set; }
    public string Name { get; set; }
    public int Length { get; set; }
    public int Width { get; set; }
    public int Height { get; set; }
    public int MarkType { get; set; }
}
/// <summary>
/// curLength and changedLength are kept side by side, so a receiver can compare the old and new
/// length.
/// </summary>
public class TapMarkLineData
{
    public TapMarkLineData() { }
    public int curLength { get; set; }
    public int changedLength { get; set; }
    public int type { get; set; }

    public string markGUID { get; set; }

    public int curTapType { get; set; }
   
}

public class TapMarkLineToiOSData
{
    public TapMarkLineToiOSData() { }
    public int MarginNum { get; set; }
    public int MaxNum { get; set; }
    public int MinNum { get; set; }
}
