// A stand-in for the Unity engine: the UI texts and images, scene loading, and a plain ad service
// that is ready once initialised and plays each ad at once.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = new Color(1, 1, 1, 1);
        public int fontSize = 14;
    }

    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the end of the frame.
        public static void LoadScene(string sceneName)
        {
            if (!Engine.Scenes.ContainsKey(sceneName))
            {
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build.");
            }
            Engine.sceneToLoad = sceneName;
        }
    }
}

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        // How each ad ends; only a test's own call sets it to Skipped or Failed.
        public static ShowResult result = ShowResult.Finished;

        // Whether an ad is ready; only a test's own call sets it false, as when offline.
        public static bool ready = true;

        static bool initialized;

        public static bool isShowing { get; private set; }

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady() => initialized && ready;

        public static void Show(string placementId)
        {
            Show(placementId, null);
        }

        public static void Show(string placementId, ShowOptions options)
        {
            isShowing = true;
            Console.WriteLine("Ad: " + placementId);
            isShowing = false;
            options?.resultCallback?.Invoke(result);
        }
    }
}
