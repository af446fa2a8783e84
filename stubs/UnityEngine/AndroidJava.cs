// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass: a static call on a Java class
// goes to the handler that the start installs (the native app's part).
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        /// <summary>Stand-in only: the start's handler for CallStatic (class name, method name, arguments).</summary>
        public static Action<string, string, object[]> CallStaticHandler;

        internal readonly string className;

        internal AndroidJavaObject(string className)
        {
            this.className = className;
        }

        /// <summary>A Java object field is a new AndroidJavaObject.</summary>
        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void CallStatic(string methodName, params object[] args)
        {
            if (CallStaticHandler != null)
                CallStaticHandler(className, methodName, args);
            else
                Debug.Log("CallStatic " + className + "." + methodName + " " + string.Join(" ", args));
        }

        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
