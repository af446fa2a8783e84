using System;
using System.Collections.Generic;

namespace BrareNia
{
    /// <summary>
    /// Two stacks of whole results. Every change of the stacks calls RedoUndoChangedCallback with
    /// the manager itself, so the status a caller keeps stays live.
    /// </summary>
    internal class RedoUndoManager : IRedoUndoManager
    {
        private readonly Stack<DrawingResult> _undoStack = new Stack<DrawingResult>();
        private readonly Stack<DrawingResult> _redoStack = new Stack<DrawingResult>();

        public Action<IReDoUndoStatus> RedoUndoChangedCallback { private get; set; }

        public bool CanReDo { get { return _redoStack.Count > 0; } }
        public bool CanUnDo { get { return _undoStack.Count > 0; } }

        /// <summary>
        /// A new step makes the redo history meaningless, so it is dropped.
        /// </summary>
        public void PushDrawingResult(DrawingResult result)
        {
            _undoStack.Push(result);
            _redoStack.Clear();
            OnChanged();
        }

        public DrawingResult Undo(DrawingResult currentResult)
        {
            if (!CanUnDo)
                return currentResult;
            _redoStack.Push(currentResult);
            DrawingResult result = _undoStack.Pop();
            OnChanged();
            return result;
        }

        public DrawingResult ReDo(DrawingResult currentResult)
        {
            if (!CanReDo)
                return currentResult;
            _undoStack.Push(currentResult);
            DrawingResult result = _redoStack.Pop();
            OnChanged();
            return result;
        }

        public void Clear()
        {
            _undoStack.Clear();
            _redoStack.Clear();
            OnChanged();
        }

        private void OnChanged()
        {
            if (RedoUndoChangedCallback != null)
                RedoUndoChangedCallback(this);
        }
    }
}
