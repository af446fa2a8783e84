// Stand-in for Unity's UnityEngine.Application and RuntimePlatform: the platform and data paths hold what
// the start sets; LoadLevel hands the scene index to the start's handler.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        OSXWebPlayer,
        WindowsWebPlayer,
        WindowsEditor,
        IPhonePlayer,
        Android,
    }

    public static class Application
    {
        /// <summary>Stand-in only: the start's handler for LoadLevel (it rebuilds the scene, after Player.Reset).</summary>
        public static Action<int> LoadLevelHandler;

        public static int targetFrameRate { get; set; } = -1;

        /// <summary>The setters of platform, dataPath and persistentDataPath are for the start.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();

        public static void LoadLevel(int index)
        {
            if (LoadLevelHandler != null)
                LoadLevelHandler(index);
            else
                Debug.LogError("Application.LoadLevel(" + index + "): no scene loader is installed");
        }
    }
}
