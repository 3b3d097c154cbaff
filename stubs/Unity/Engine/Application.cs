// Engine stand-in: UnityEngine.Application (paths from the environment or the project folder, quit flag).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        static string s_DataPath, s_PersistentDataPath;

        /// <summary>UNITY_DATA_PATH, else the Assets folder beside the first Assembly-CSharp.csproj found walking up.</summary>
        public static string dataPath => s_DataPath ??= FindDataPath();

        static string FindDataPath()
        {
            var env = Environment.GetEnvironmentVariable("UNITY_DATA_PATH");
            if (!string.IsNullOrEmpty(env)) return Path.GetFullPath(env);
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (File.Exists(Path.Combine(dir.FullName, "Assembly-CSharp.csproj")))
                        return Path.Combine(dir.FullName, "Assets");
            return Path.Combine(Directory.GetCurrentDirectory(), "Assets");
        }

        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");

        public static string persistentDataPath
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                var path = !string.IsNullOrEmpty(env) ? env
                    : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "unity3d", companyName, productName);
                if (path == s_PersistentDataPath) return path;
                Directory.CreateDirectory(path);
                return s_PersistentDataPath = path;
            }
        }

        public static bool isBatchMode => Environment.GetEnvironmentVariable("UNITY_BATCH_MODE") == "1";
        public static string companyName => "DefaultCompany";
        public static string productName => "Game";

        public static event Action quitting;

        internal static void RaiseQuitting()
        {
            try { quitting?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        public static void Quit() => EngineLoop.QuitRequested = true;
    }
}
