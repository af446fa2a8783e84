/*
 * Declares a four-way direction enum and the redo/undo contract, in which ReDo and Undo each take
 * the current DrawingResult and return one.
 */
namespace BrareNia
{
    public enum DirectionType
    {
        Up = 0, Donw, Left, Right
    }

    public interface IReDoUndoStatus
    {
        bool CanReDo { get; }
        bool CanUnDo { get; }
    }

    public interface IRedoUndoManager : IReDoUndoStatus
    {
        DrawingResult ReDo(DrawingResult currentResult);
        DrawingResult Undo(DrawingResult currentResult);
        void PushDrawingResult(DrawingResult result);
        void Clear();
    }
}
