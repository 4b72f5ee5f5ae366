// Stand-in helper for Fabric's managers: one instance a type, made on first use and kept across scenes.
using UnityEngine;

namespace Fabric
{
    public abstract class FabricSingleton<T> : MonoBehaviour where T : FabricSingleton<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject holder = new GameObject("Fabric " + typeof(T).Name);
                    Object.DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<T>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = (T)this;
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }
    }
}
