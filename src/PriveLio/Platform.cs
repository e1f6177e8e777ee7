using System;
using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// Platform helpers: safe callbacks, the screen the app leaves for, and a hidden object that
    /// runs coroutines.
    /// </summary>
    public class Platform : MonoBehaviour
    {
        private static Platform info;
        private string recoverPoint;

        /// <summary>
        /// Whether the player is in the EU, where the ads consent row is offered; off unless set.
        /// </summary>
        public static bool isEU;

        public static bool IsEU()
        {
            return isEU;
        }

        /// <summary>
        /// The hidden object, made on first use; it survives scene loads.
        /// </summary>
        public static Platform Info
        {
            get
            {
                if (info == null)
                {
                    GameObject go = new GameObject("Platform");
                    DontDestroyOnLoad(go);
                    info = go.AddComponent<Platform>();
                }
                return info;
            }
        }

        /// <summary>
        /// Calls the callback unless it is null.
        /// </summary>
        public static void SafeCallback<T>(Action<T> callback, T value)
        {
            if (callback != null)
            {
                callback(value);
            }
        }

        /// <summary>
        /// Names the outside screen the app is about to leave for (Facebook, sign-in, a video);
        /// the next resume reports coming back from it.
        /// </summary>
        public static void SetRecoverPoint(string name)
        {
            Info.recoverPoint = name;
        }

        private void OnApplicationPause(bool paused)
        {
            if (!paused && recoverPoint != null)
            {
                Debug.Log("Platform: back from " + recoverPoint);
                recoverPoint = null;
            }
        }
    }
}
