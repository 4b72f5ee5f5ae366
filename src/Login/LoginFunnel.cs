/*
 * Counts login progress for funnel tracking: each public method increments a BootstrapConfig
 * counter under its own key and passes that key to SetNewFunnelStep. Login creates one funnel in
 * Awake and calls these methods as its callback chain advances, from game start to game data
 * loading.
 */
using Svelto.ServiceLayer;

namespace Login
{
    public class LoginFunnel
    {
        /// <summary>
        /// A single instance per funnel, so all attempts made on one login screen add to the same
        /// counters.
        /// </summary>
        private BootstrapConfig _funnel;

        public LoginFunnel()
        {
            _funnel = new BootstrapConfig();
        }

        public void GameStarted()
        {
            _funnel.IncrementCounter(BootstrapConfig.GameStartedKey);
            SetNewFunnelStep(BootstrapConfig.GameStartedKey);
        }

        public void LoginButtonClicked()
        {
            _funnel.IncrementCounter(BootstrapConfig.LoginButtonClickedKey);
            SetNewFunnelStep(BootstrapConfig.LoginButtonClickedKey);
        }

        public void LoginSucceeded()
        {
            _funnel.IncrementCounter(BootstrapConfig.LoginSucceededKey);
            SetNewFunnelStep(BootstrapConfig.LoginSucceededKey);
        }

        public void EACConnected()
        {
            _funnel.IncrementCounter(BootstrapConfig.EACConnectedKey);
            SetNewFunnelStep(BootstrapConfig.EACConnectedKey);
        }

        public void EACValidated()
        {
            _funnel.IncrementCounter(BootstrapConfig.EACValidatedKey);
            SetNewFunnelStep(BootstrapConfig.EACValidatedKey);
        }

        public void LastBuildChecked()
        {
            _funnel.IncrementCounter(BootstrapConfig.LastBuildCheckedKey);
            SetNewFunnelStep(BootstrapConfig.LastBuildCheckedKey);
        }

        /// <summary>
        /// Login calls this from CheckMaintenanceMode, which runs at startup and on every login
        /// click, and again after the build check, so one successful attempt raises the count
        /// twice.
        /// </summary>
        public void RequestingMaintenanceMode()
        {
            _funnel.IncrementCounter(BootstrapConfig.RequestingMaintenanceModeKey);
            SetNewFunnelStep(BootstrapConfig.RequestingMaintenanceModeKey);
        }

        public void RequestingUserValidation()
        {
            _funnel.IncrementCounter(BootstrapConfig.RequestingUserValidationKey);
            SetNewFunnelStep(BootstrapConfig.RequestingUserValidationKey);
        }

        public void MaintenanceModeRetrieved()
        {
            _funnel.IncrementCounter(BootstrapConfig.MaintenanceModeRetrievedKey);
            SetNewFunnelStep(BootstrapConfig.MaintenanceModeRetrievedKey);
        }

        public void UserValidated()
        {
            _funnel.IncrementCounter(BootstrapConfig.UserValidatedKey);
            SetNewFunnelStep(BootstrapConfig.UserValidatedKey);
        }

        public void GaragesValidated()
        {
            _funnel.IncrementCounter(BootstrapConfig.GaragesValidatedKey);
            SetNewFunnelStep(BootstrapConfig.GaragesValidatedKey);
        }

        public void LoadingGameData()
        {
            _funnel.IncrementCounter(BootstrapConfig.LoadingGameDataKey);
            SetNewFunnelStep(BootstrapConfig.LoadingGameDataKey);
        }

        private void SetNewFunnelStep(string key)
        {
        }
    }
}
