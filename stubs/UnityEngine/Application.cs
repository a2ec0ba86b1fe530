// Stand-in for UnityEngine.Application: the platform the host sets; OpenURL and Quit are logged.
namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11
    }

    public static class Application
    {
        internal static RuntimePlatform currentPlatform = RuntimePlatform.Android;
        internal static bool quitRequested;

        public static int targetFrameRate = -1;

        public static RuntimePlatform platform
        {
            get { return currentPlatform; }
        }

        public static bool isEditor
        {
            get { return false; }
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application::OpenURL::" + url);
        }

        // The application quits at the end of the frame, when OnApplicationQuit is sent.
        public static void Quit()
        {
            if (quitRequested)
                return;

            quitRequested = true;
            Debug.Log("Application::Quit");
        }
    }
}
