using System;

namespace BrareNia
{
    /// <summary>
    /// A broken drawing rule; the result objects report its message.
    /// </summary>
    public class DrawingEngineeException : Exception
    {
        public DrawingEngineeException(string message)
            : base(message)
        {
        }
    }
}
