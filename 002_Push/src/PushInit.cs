/*
 * Chooses the vibration backend for the running platform: PS3 is left untouched, and every other
 * platform gets the unsupported-platform backend and a warning.
 */
using UnityEngine;
using Push.Log;
using Logger = Push.Log.Logger;

namespace Push
{
    public static class PushInit
    {
        public static void Initialize(PushPlatform platform)
        {
            switch (platform)
            {
                // Windows and macOS share the same handling as the default case.
                case PushPlatform.WINDOWS:
                case PushPlatform.MACOSX: Push.Feedback.VibrationHelper.Singleton.Initialize(new Push.Feedback.Vibration_UnsupportedPlatform()); Logger.LogWarning("No vibration supported on this platform!"); break;
                case PushPlatform.PS3: break;
                default: Push.Feedback.VibrationHelper.Singleton.Initialize(new Push.Feedback.Vibration_UnsupportedPlatform()); Logger.LogWarning("No vibration supported on this platform!"); break;
            }
        }
    }

    internal static class Globals
    {
        /// <summary>
        /// Returns true unconditionally.
        /// </summary>
        internal static bool IsLibLifeTime() { return true; }
    }
}
