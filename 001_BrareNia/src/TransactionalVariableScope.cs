using System;

namespace BrareNia
{
    /// <summary>
    /// Guards one edit of the live result: disposed without Commit, it hands the backup to
    /// restore, so a failed edit leaves the plan as it was.
    /// </summary>
    internal class TransactionalVariableScope : IDisposable
    {
        private readonly DrawingResult _backup;
        private readonly Action<DrawingResult> _restore;
        private bool _committed;

        public TransactionalVariableScope(DrawingResult current, DrawingResult backup, Action<DrawingResult> restore)
        {
            _backup = backup;
            _restore = restore;
        }

        public void Commit()
        {
            _committed = true;
        }

        public void Dispose()
        {
            if (!_committed)
                _restore(_backup);
        }
    }
}
