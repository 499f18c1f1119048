// Stand-in for UnityEngine.Application, Screen and SceneManagement. persistentDataPath is the folder named by the
// environment variable BRIVARIX_DATA_PATH (default: a folder in the user's local data). OpenURL logs the address.
// The screen is 750x1334 with a full safe area.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string persistentDataPath =>
            Environment.GetEnvironmentVariable("BRIVARIX_DATA_PATH") is string p && p.Length > 0
                ? p
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "BrivaRix");

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width => 750;
        public static int height => 1334;
        public static Rect safeArea => new Rect(0, 0, width, height);
    }
}

namespace UnityEngine.SceneManagement
{
    // Imported by two scripts that load no scene.
    public static class SceneManager
    {
    }
}
