// Stand-in for the engine's Application: platform, paths under the temp folder, quit, level loading and player settings.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        private static readonly string _root = Path.Combine(Path.GetTempPath(), "engine-stand-in");

        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceivedThreaded;

        internal static void Report(object message, LogType type)
        {
            LogCallback callback = logMessageReceivedThreaded;
            if (callback != null)
            {
                callback(message == null ? "Null" : message.ToString(), Environment.StackTrace, type);
            }
        }

        public static RuntimePlatform platform
        {
            get
            {
                if (OperatingSystem.IsWindows())
                {
                    return RuntimePlatform.WindowsPlayer;
                }
                return OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
            }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static string unityVersion
        {
            get { return "5.4.0f3"; }
        }

        public static string version
        {
            get { return "1.0"; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static bool runInBackground { get; set; }

        public static string persistentDataPath
        {
            get { return Folder("persistent"); }
        }

        public static string dataPath
        {
            get { return Folder("data"); }
        }

        public static string loadedLevelName
        {
            get { return EngineLoop.ActiveSceneName; }
        }

        public static void Quit()
        {
            EngineLoop.RequestQuit();
        }

        public static void OpenURL(string url)
        {
            EngineLoop.RecordUrl(url);
        }

        public static void LoadLevel(string name)
        {
            EngineLoop.RequestSceneLoad(name);
        }

        internal static void ResetState()
        {
            targetFrameRate = -1;
            runInBackground = false;
        }

        private static string Folder(string name)
        {
            string path = Path.Combine(_root, name);
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
