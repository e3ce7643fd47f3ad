// Stand-in for UnityEngine.Application: an Android player (the game's only target) of the game's version 125 (the code
// tells builds above 124 apart, MainManager.CanPlayTutorial); Quit asks StandIn.Engine to stop; OpenURL opens
// nothing and notes the URL there.
using System.IO;
using StandIn;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string version { get { return "125"; } }

        // Beside the PlayerPrefs file, so that a test's temporary PlayerPrefs file brings its own folder.
        public static string persistentDataPath { get { return Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath)); } }

        public static void Quit() { Engine.QuitRequested = true; }

        public static void OpenURL(string url) { Engine.OpenedURL = url; }

        public static void LoadLevel(int index) { SceneManager.LoadScene(index); }
    }
}
