using UnityEngine;

namespace Login
{
    public class BootstrapConfig
    {
        public const string GameStartedKey = "Funnel.GameStarted";
        public const string LoginButtonClickedKey = "Funnel.LoginButtonClicked";
        public const string LoginSucceededKey = "Funnel.LoginSucceeded";
        public const string EACConnectedKey = "Funnel.EACConnected";
        public const string EACValidatedKey = "Funnel.EACValidated";
        public const string LastBuildCheckedKey = "Funnel.LastBuildChecked";
        public const string RequestingMaintenanceModeKey = "Funnel.RequestingMaintenanceMode";
        public const string RequestingUserValidationKey = "Funnel.RequestingUserValidation";
        public const string MaintenanceModeRetrievedKey = "Funnel.MaintenanceModeRetrieved";
        public const string UserValidatedKey = "Funnel.UserValidated";
        public const string GaragesValidatedKey = "Funnel.GaragesValidated";
        public const string LoadingGameDataKey = "Funnel.LoadingGameData";
        public const string ShadersKeyName = "Shaders";

        public void IncrementCounter(string key)
        {
            PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key, 0) + 1);
        }

        public void DeleteKeyChecked(string key)
        {
            if (PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.DeleteKey(key);
            }
        }
    }
}
