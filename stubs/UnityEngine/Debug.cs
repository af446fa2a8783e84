// Stand-in for Unity's UnityEngine.Debug: the log, written to standard error.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine(exception);
        }

        /// <summary>
        /// Unity draws this line in the Scene view; here it is only written out as text.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
            Console.Error.WriteLine("DrawRay " + start + " " + dir + " " + color);
        }
    }
}
