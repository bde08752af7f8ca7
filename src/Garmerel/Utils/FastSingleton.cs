using UnityEngine;

namespace Garmerel.Utils
{
    /// <summary>
    /// Scene-bound singleton: Instance is looked up once and cached until that object is destroyed.
    /// </summary>
    public class FastSingleton<T> : MonoBehaviour where T : FastSingleton<T>
    {
        protected static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<T>();
                    if (_instance == null)
                        _instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return _instance;
            }
        }
    }
}
