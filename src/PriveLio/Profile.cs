using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// What the device and its settings say about the player.
    /// </summary>
    public static class Profile
    {
        /// <summary>
        /// The cheat buttons work only when the "enable_cheat" setting is 1; off by default.
        /// </summary>
        public static bool IsEnableCheat
        {
            get { return PlayerPrefs.GetInt("enable_cheat", 0) == 1; }
        }

        /// <summary>
        /// The device's advertising ID (the device's own identifier).
        /// </summary>
        public static string ADID
        {
            get { return SystemInfo.deviceUniqueIdentifier; }
        }
    }
}
