using System;

namespace BrareNia
{
    /// <summary>
    /// The calculation log shared by the engine. With no logger set, writing does nothing.
    /// </summary>
    internal static class WriteLogContext
    {
        private static Action<string> _writeLog;

        public static Action<string> WriteLog
        {
            get { return _writeLog ?? (mess => { }); }
            set { _writeLog = value; }
        }
    }
}
