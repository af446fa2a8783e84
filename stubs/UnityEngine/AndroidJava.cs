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

        /// <summary>A Java object field is a new AndroidJavaObject; other fields are not known here.</summary>
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
                return (T)(object)new AndroidJavaObject(className + "." + fieldName);
            return default(T);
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
