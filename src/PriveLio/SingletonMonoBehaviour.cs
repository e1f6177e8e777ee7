using UnityEngine;

namespace PriveLio
{
    /// <summary>
    /// A component of which the game holds one: Instance finds it in the scene, or is null while
    /// there is none.
    /// </summary>
    public class SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                return instance;
            }
        }
    }
}
