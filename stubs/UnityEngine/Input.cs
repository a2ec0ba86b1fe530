// Stand-in for UnityEngine.Input: keys and the finger (as mouse button 0) that the host passes on.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        internal static readonly Dictionary<KeyCode, int> keyDownFrames = new Dictionary<KeyCode, int>();
        internal static bool fingerHeld;
        internal static int fingerDownFrame = -1;
        internal static int fingerUpFrame = -1;
        internal static Vector3 fingerPosition;

        public static Vector3 mousePosition
        {
            get { return fingerPosition; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDownFrames.TryGetValue(key, out int frame) && frame == Runtime.frameCount;
        }

        /// <summary>
        /// Buttons other than 0 always read false here and in the two methods around this one;
        /// Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && fingerDownFrame == Runtime.frameCount;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && (fingerHeld || fingerDownFrame == Runtime.frameCount);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && fingerUpFrame == Runtime.frameCount;
        }

        internal static void Clear()
        {
            keyDownFrames.Clear();
            fingerHeld = false;
            fingerDownFrame = fingerUpFrame = -1;
            fingerPosition = Vector3.zero;
        }
    }
}
