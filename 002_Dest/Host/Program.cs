// Stand-in for the Unity player and the native app: runs the frames, passes messages in and native calls out.
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: plays the Unity player and the native app for the client. It builds the scene, then
/// reads lines from a file or standard input: a host message ("fnXxx argument" to CUserInterface,
/// "Object.fnXxx argument" to the named object, as UnitySendMessage) or a touch ("tap x y", ...),
/// and after each line runs frames until the work settles. Every native call the client makes is
/// printed as one line "_Name argument"; the log goes to standard error.
/// </summary>
public static class Program
{
    /// <summary>
    /// A line runs at most this many frames (30 a second) before the next line is read.
    /// </summary>
    public static int maxFrames = 900;

    static TextWriter output;
    static bool loadLevel;

    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.Error.WriteLine("usage: Host <dataFolder> [inputFile]");
            return 2;
        }
        using (TextReader input = args.Length > 1 ? File.OpenText(args[1]) : Console.In)
        {
            Start(args[0], Console.Out);
            string line;
            while ((line = input.ReadLine()) != null)
            {
                Line(line);
            }
        }
        return 0;
    }

    /// <summary>
    /// What the Unity player and the native app set before the scene runs; then the scene, its
    /// Awake and Start, and frames until it settles.
    /// </summary>
    public static void Start(string dataFolder, TextWriter outbound)
    {
        output = outbound;
        loadLevel = false;
        Directory.CreateDirectory(dataFolder);
        Application.platform = RuntimePlatform.Android;
        Application.dataPath = dataFolder;
        Application.persistentDataPath = dataFolder;
        Screen.width = 1024;
        Screen.height = 768;
        // The native app's side of the Android bridge: each call is printed as it was passed.
        AndroidJavaObject.CallStaticHandler = (className, method, arguments) =>
            output.WriteLine(method + " " + string.Join(" ", arguments));
        // The scene is loaded anew once the current line is done.
        Application.LoadLevelHandler = index => loadLevel = true;
        Scene.Build();
        Settle();
    }

    /// <summary>
    /// One input line: skipped when blank or a comment, else a wait, a touch or a host message.
    /// </summary>
    public static void Line(string line)
    {
        line = line.TrimEnd('\r');
        if (line.Trim().Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        int space = line.IndexOf(' ');
        string word = space < 0 ? line : line.Substring(0, space);
        string argument = space < 0 ? string.Empty : line.Substring(space + 1);
        try
        {
            if (word == "wait")
            {
                // The app is left alone: frames run for that many seconds.
                Player.RunUntilIdle((int)(float.Parse(argument, System.Globalization.CultureInfo.InvariantCulture) / Time.deltaTime), () => false);
            }
            else if (!Touch.Send(word, argument))
            {
                Send(word, argument);
            }
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
        }
        Settle();
        if (loadLevel)
        {
            loadLevel = false;
            Player.Reset();
            Scene.Build();
            Settle();
        }
    }

    /// <summary>
    /// UnitySendMessage: "fnXxx" goes to CUserInterface, "Object.fnXxx" to the object of that name.
    /// </summary>
    static void Send(string message, string argument)
    {
        string objectName = "CUserInterface";
        int dot = message.LastIndexOf('.');
        if (dot > 0)
        {
            objectName = message.Substring(0, dot);
            message = message.Substring(dot + 1);
        }
        GameObject target = GameObject.Find(objectName);
        if (target == null)
        {
            Console.Error.WriteLine("no object " + objectName + " for " + message);
            return;
        }
        target.SendMessage(message, argument);
    }

    /// <summary>
    /// Frames until no coroutine waits, no Start is due and the download queue is empty, for a few
    /// frames in a row: Update and FixedUpdate finish what the coroutines leave flagged.
    /// </summary>
    static void Settle()
    {
        int quiet = 0;
        Player.RunUntilIdle(maxFrames, () => (quiet = Player.IsIdle && DownloadsDone() ? quiet + 1 : 0) >= 3);
    }

    static bool DownloadsDone()
    {
        DownloadManage queue = DownloadManage.downloadManage;
        return queue == null || (queue.waitingLoadList.Count == 0 && queue.loadingList.Count == 0
            && queue.dontDownloadList.Count == 0 && queue.callbackList.Count == 0);
    }
}
