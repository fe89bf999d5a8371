// Stand-in for UnityEngine's Application: project paths, platform, identity, Quit and OpenURL.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        tvOS = 31
    }

    public static class Application
    {
        private static string s_Root;

        // Settable by the host (and tests) to play another platform.
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string identifier
        {
            // This stub returns a fixed string, while Unity returns the bundle identifier set in
            // the player settings.
            get { return "com.puzzle.cut"; }
        }

        // Set by Quit(); the host reads it to stop.
        public static bool QuitRequested { get; private set; }

        public static string streamingAssetsPath
        {
            get { return ProjectRoot + "/Assets/StreamingAssets"; }
        }

        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "puzzle-cut");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            // This stub only sets the flag, saves the prefs and prints a line. Unity's player
            // shuts down.
            QuitRequested = true;
            PlayerPrefs.Save();
            Console.Out.WriteLine("Application.Quit");
        }

        public static void OpenURL(string url)
        {
            // This stub only prints the URL, while Unity opens it in the platform's browser.
            Console.Out.WriteLine("OpenURL: " + url);
        }

        // The checkout: UNITY_PROJECT_ROOT, else the first folder holding "Assets" above the current or the program folder.
        internal static string ProjectRoot
        {
            get
            {
                string env = Environment.GetEnvironmentVariable("UNITY_PROJECT_ROOT");
                if (!string.IsNullOrEmpty(env))
                {
                    return env.TrimEnd('/');
                }
                if (s_Root == null)
                {
                    s_Root = FindRoot(Directory.GetCurrentDirectory()) ?? FindRoot(AppContext.BaseDirectory) ?? Directory.GetCurrentDirectory();
                }
                return s_Root;
            }
        }

        private static string FindRoot(string start)
        {
            for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
            {
                if (Directory.Exists(Path.Combine(d.FullName, "Assets")))
                {
                    return d.FullName.TrimEnd('/');
                }
            }
            return null;
        }
    }
}
