using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// Helpers for making game objects.
    /// </summary>
    public static class GameObjectExt
    {
        /// <summary>
        /// A new object named after T, holding a new T; it is not kept across scene loads.
        /// </summary>
        public static T CreateTemporaryGameObjectWithComponent<T>() where T : Component
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }
    }
}
