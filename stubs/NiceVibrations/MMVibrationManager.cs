// Stand-in for Nice Vibrations: support follows the platform the host sets; a haptic is only logged.
using UnityEngine;

namespace MoreMountains.NiceVibrations
{
    public enum HapticTypes
    {
        Success,
        Failure,
        MediumImpact
    }

    public static class MMVibrationManager
    {
        public static bool Android()
        {
            return Application.platform == RuntimePlatform.Android;
        }

        public static bool iOS()
        {
            return Application.platform == RuntimePlatform.IPhonePlayer;
        }

        public static int AndroidSDKVersion()
        {
            return Android() ? Engine.AndroidSdkLevel : -1;
        }

        public static bool HapticsSupported()
        {
            return iOS();
        }

        /// <summary>
        /// Only logs here; Nice Vibrations plays the haptic on a supporting device.
        /// </summary>
        public static void Haptic(HapticTypes type)
        {
            Debug.Log("MMVibrationManager::Haptic::" + type);
        }
    }
}
