using UnityEngine;

namespace Garmerel.Utils
{
    /// <summary>
    /// Manager base: Instance is the component already in the scene, or a new object holding one.
    /// The first instance is kept across scene loads; a later copy destroys its own object.
    /// </summary>
    public class Singleton<T> : FastSingleton<T> where T : Singleton<T>
    {
        /// <summary>
        /// Makes sure the instance exists, whatever the order in which objects wake.
        /// </summary>
        public static void ForceInitialize()
        {
            var instance = Instance;
        }

        private void Awake()
        {
            if (_instance != null && _instance != this)
            {
                Destroy(gameObject);
                return;
            }
            _instance = (T)this;
            DontDestroyOnLoad(gameObject);
            OnAwake();
        }

        protected virtual void OnAwake()
        {
        }
    }
}
