// Stand-in for the device side of Unity (RuntimePlatform, Screen, SleepTimeout, SystemInfo, QualitySettings):
// the player's device, with a 1280x720 screen at 96 dpi.
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        WP8Player = 20
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public sealed class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        public static float dpi { get { return 96f; } }
        /// <summary>
        /// Only kept; on a device Unity also applies it to the screen's dimming.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SystemInfo
    {
        static string uniqueIdentifier;

        // Stable per machine: a hash of the machine's name.
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (uniqueIdentifier == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
                    uniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return uniqueIdentifier;
            }
        }

        public static string deviceModel { get { return "PC"; } }
    }

    public sealed class QualitySettings
    {
        static int level;

        /// <summary>
        /// Any index is kept; Unity's also takes an applyExpensiveChanges flag.
        /// </summary>
        public static void SetQualityLevel(int index) { level = index; }
        public static int GetQualityLevel() { return level; }
    }
}
