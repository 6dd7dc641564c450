// Stand-in for the Unity engine's Application and Resources (UnityEngine): an Android phone; the scenes come from the player's table.
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        Android = 11,
    }

    public enum NetworkReachability
    {
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    public static class Application
    {
        private static string s_StreamingAssetsPath;
        private static string s_ScreenshotPath;

        /// <summary>
        /// Always Android, whatever machine runs the tests.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>
        /// Always reports LAN. Unity reports the device's actual state, including NotReachable.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        // The checkout's src/Assets/StreamingAssets: the first folder above the program (else above the working
        // directory, for a build outside the checkout) that has src/Assets.
        public static string streamingAssetsPath
        {
            get
            {
                foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
                {
                    for (DirectoryInfo dir = new DirectoryInfo(start); s_StreamingAssetsPath == null && dir != null; dir = dir.Parent)
                    {
                        if (Directory.Exists(Path.Combine(dir.FullName, "src", "Assets")))
                        {
                            s_StreamingAssetsPath = Path.Combine(dir.FullName, "src", "Assets", "StreamingAssets");
                        }
                    }
                }
                return s_StreamingAssetsPath ?? Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            }
        }

        // Beside the PlayerPrefs file, outside the checkout.
        public static string persistentDataPath => Path.GetDirectoryName(Path.GetFullPath(PlayerPrefs.FilePath));

        // As in Unity, the picture is written at the end of the frame, in persistentDataPath as on a phone.
        // Nothing is drawn, so it is a blank one (1x1 PNG).
        public static void CaptureScreenshot(string filename)
        {
            s_ScreenshotPath = Path.Combine(persistentDataPath, filename);
        }

        internal static void EndFrame()
        {
            if (s_ScreenshotPath != null)
            {
                File.WriteAllBytes(s_ScreenshotPath, Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC"));
                Console.WriteLine("Application.CaptureScreenshot: " + s_ScreenshotPath);
                s_ScreenshotPath = null;
            }
        }

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.s_PendingLevel = name;
        }

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            // Only a flag that stops Engine.Run. Unity closes the player.
            Engine.QuitRequested = true;
        }

        public static void OpenURL(string url)
        {
            // Only logged. Unity opens the URL in the system browser.
            Console.WriteLine("Application.OpenURL: " + url);
        }
    }

    public static class Resources
    {
        // The prefabs are not written: an empty one, outside the scene (Instantiate clones it into the scene).
        public static Object Load(string path)
        {
            return new GameObject(path.Substring(path.LastIndexOf('/') + 1), null, true);
        }
    }
}
