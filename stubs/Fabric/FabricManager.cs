// Stand-in for Fabric's FabricManager: the audio system's root, holding the language its localised sounds follow.
using UnityEngine;

namespace Fabric
{
    public class FabricManager : MonoBehaviour
    {
        private static FabricManager _instance;

        private string _languageName;

        public static FabricManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject holder = new GameObject("Fabric FabricManager");
                    Object.DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<FabricManager>();
                }
                return _instance;
            }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
        }

        public bool SetLanguageByName(string languageName)
        {
            if (string.IsNullOrEmpty(languageName))
            {
                return false;
            }
            _languageName = languageName;
            return true;
        }
    }
}
