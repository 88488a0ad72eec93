using UnityEngine;

namespace Belmera.Utils.Singleton
{
    /// <summary>
    /// One live instance per scene, found on first use and cached. Null when the scene has none or
    /// it was destroyed.
    /// </summary>
    public class SceneSingleton<T> : MonoBehaviour where T : MonoBehaviour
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
