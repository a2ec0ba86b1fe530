// Stand-in for UnityEngine.Time: simulated, the same on every run (frames of 1/60 s, fixed steps of 0.02 s).
namespace UnityEngine
{
    public static class Time
    {
        private static double scaledClock;
        private static double fixedTime;
        private static double unscaledClock;
        private static float frameDelta;
        private static bool inFixedStep;

        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        internal static double timeAsDouble
        {
            get { return inFixedStep ? fixedTime : scaledClock; }
        }

        public static float time
        {
            get { return (float)timeAsDouble; }
        }

        public static float deltaTime
        {
            get { return inFixedStep ? fixedDeltaTime : frameDelta * timeScale; }
        }

        public static float unscaledDeltaTime
        {
            get { return frameDelta; }
        }

        public static float realtimeSinceStartup
        {
            get { return (float)unscaledClock; }
        }

        internal static void BeginFrame(float unscaled)
        {
            frameDelta = unscaled;
            unscaledClock += unscaled;
            scaledClock += unscaled * timeScale;
        }

        // Fixed steps catch up with scaled time, so none run while timeScale is 0.
        internal static bool NextFixedStep()
        {
            // Catch-up has no cap here, so a large timeScale runs as many fixed steps as the
            // scaled clock needs, while Unity stops after Time.maximumDeltaTime of fixed steps in
            // one frame.
            if (fixedTime + fixedDeltaTime > scaledClock + 1e-9)
                return false;

            fixedTime += fixedDeltaTime;
            inFixedStep = true;
            return true;
        }

        internal static void EndFixedSteps()
        {
            inFixedStep = false;
        }

        internal static void Clear()
        {
            scaledClock = fixedTime = unscaledClock = 0;
            frameDelta = 0f;
            inFixedStep = false;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
        }
    }
}
