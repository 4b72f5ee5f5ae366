/*
 * Ranked counterpart of the normal battle button: it shows lock state and, on click, selects
 * ranked mode when ranked battles are enabled.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
    public class BattleOnlineRankedButton : MonoBehaviour
    {
        [Inject] internal GuiInputController guiInputController { private get; set; }
        [Inject] internal IGameModeSelector desiredGameMode { private get; set; }
        [Inject] internal IRankedBattleAvailability rankedBattleAvailability { private get; set; }

        private ButtonStateManager _buttonStateManager;

        public GameObject lockGameObject;
        public GameObject unlockedGameObject;
        public UILabel lockInfoLabel;

        public string robotCPUTooLowKey = "RankedRobotRequirement";

        public void SetButtonState(GameModeAvailabilityState aState)
        {
            // State changes sent while the object is inactive in the hierarchy are dropped, not
            // queued, so the display keeps its old state until a later call.
            if (gameObject.activeInHierarchy)
            {
                _buttonStateManager.SetButtonState(aState);
            }
        }
        private void Awake()
        {
            _buttonStateManager = new ButtonStateManager(GetComponents<UIButton>(), lockGameObject, unlockedGameObject,
                lockInfoLabel);
            // Registers robotCPUTooLowKey as the text for the CPUTooLowLocked state, in place of
            // the level text used by the normal button.
            _buttonStateManager.AddLockMessageInfo(GameModeAvailabilityState.CPUTooLowLocked, robotCPUTooLowKey);
        }

        private void OnClick()
        {
            if (rankedBattleAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
            {
                // The mode is set before CloseScreen, so the ranked choice is already in place
                // when the countdown screen changes.
                desiredGameMode.ChangeMode(GameModeType.Ranked);
                guiInputController.CloseScreen(GuiScreens.BattleCountdown);
            }
        }
    }
}
