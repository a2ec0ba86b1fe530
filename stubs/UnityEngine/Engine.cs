// The host's own calls into the engine stand-in, which Unity has no name for: frames, input, platform, starting afresh.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Exception> exceptions = new List<Exception>();

        // Every line logged through Debug, as "Kind: text".
        public static readonly List<string> Log = new List<string>();

        public static IReadOnlyList<Exception> Exceptions
        {
            get { return exceptions; }
        }

        public static bool Echo = true;

        public static bool HasQuit
        {
            get { return Runtime.quitSent; }
        }

        internal static void Write(string kind, string text)
        {
            string line = kind + ": " + text;
            Log.Add(line);

            if (Echo)
                Console.WriteLine(line);
        }

        // No objects, time 0, empty prefs, default platform and screen.
        public static void Reset()
        {
            Runtime.Clear();
            Time.Clear();
            Input.Clear();
            Physics.Clear();
            PlayerPrefs.DeleteAll();
            // Unity seeds Random afresh at each start; a reset here always seeds it the same way.
            Random.InitState(0);
            RenderSettings.fogColor = Color.gray;
            Application.currentPlatform = RuntimePlatform.Android;
            Application.quitRequested = false;
            Application.targetFrameRate = -1;
            AndroidSdkLevel = 0;
            Debug.debugBuild = true;
            SetScreen(1080, 1920, new Rect(0, 0, 1080, 1920));
            Log.Clear();
            exceptions.Clear();
        }

        public static int AndroidSdkLevel { get; private set; }

        public static void SetPlatform(RuntimePlatform platform, int androidSdkLevel = 0)
        {
            Application.currentPlatform = platform;
            AndroidSdkLevel = androidSdkLevel;
        }

        public static void SetDebugBuild(bool value)
        {
            Debug.debugBuild = value;
        }

        public static void SetScreen(int width, int height, Rect safeArea)
        {
            Screen.screenWidth = width;
            Screen.screenHeight = height;
            Screen.screenSafeArea = safeArea;
        }

        public static void Frame()
        {
            Runtime.Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / Runtime.FrameTime - 1e-4);

            for (int frame = 0; frame < frames; frame++)
                Runtime.Frame();
        }

        // Seen by Input.GetKeyDown during the next frame.
        public static void PressKey(KeyCode key)
        {
            Input.keyDownFrames[key] = Runtime.frameCount + 1;
        }

        public static void FingerDown(float x, float y)
        {
            Input.fingerHeld = true;
            Input.fingerDownFrame = Runtime.frameCount + 1;
            Input.fingerPosition = new Vector3(x, y, 0f);
        }

        public static void FingerMove(float x, float y)
        {
            Input.fingerPosition = new Vector3(x, y, 0f);
        }

        public static void FingerUp()
        {
            Input.fingerHeld = false;
            Input.fingerUpFrame = Runtime.frameCount + 1;
        }

        // The operating system pausing or resuming the application.
        public static void PauseApplication(bool paused)
        {
            Runtime.SendToAll("OnApplicationPause", paused);
        }
    }
}
