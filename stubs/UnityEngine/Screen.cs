// Stand-in for UnityEngine.Screen: the size and safe area the host sets.
namespace UnityEngine
{
    public static class Screen
    {
        internal static int screenWidth = 1080;
        internal static int screenHeight = 1920;
        internal static Rect screenSafeArea = new Rect(0, 0, 1080, 1920);

        public static int width
        {
            get { return screenWidth; }
        }

        public static int height
        {
            get { return screenHeight; }
        }

        public static Rect safeArea
        {
            get { return screenSafeArea; }
        }
    }
}
