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

        /// <summary>
        /// Makes the object a button, as a prefab's UI item does: a tap sends it the message.
        /// </summary>
        public static void AddButton(GameObject go, string method)
        {
            tk2dUIItem button = go.AddComponent<tk2dUIItem>();
            button.sendMessageTarget = go;
            button.SendMessageOnClickMethodName = method;
        }
    }
}
