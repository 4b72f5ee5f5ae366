// Stand-in for Fabric's FabricManager: the audio system's root, holding the language its localised sounds follow.

namespace Fabric
{
    public class FabricManager : FabricSingleton<FabricManager>
    {
        private string _languageName;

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
