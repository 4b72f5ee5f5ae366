/*
 * Locks or unlocks a game-mode button and, when clicked, picks sudden death as the desired mode.
 * Awake wraps this object's UIButtons and lock visuals in a ButtonStateManager. SetButtonState
 * forwards availability states to that manager, so it must not be called before Awake. OnClick
 * checks the injected availability checker, sets the mode, then passes BattleCountdown to the GUI
 * controller.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class SuddenDeathButton : MonoBehaviour
	{
		private ButtonStateManager _buttonStateManager;

		public GameObject lockGameObject;
		public GameObject unlockedGameObject;
		public UILabel lockInfoLabel;
		public string unlockedAtLevel = Localization.Key.BattleGround_UnlockedAtLevel_FixmeToNumInLevelModel;

		[Inject]
		internal GuiInputController guiInputController { private get; set; }
		
		[Inject]
		internal IGameModeSelector desiredGameMode { private get; set; }

		[Inject]
		internal GameModeAvailabilityChecker classicModeAvailability { private get; set; }

		public void SetButtonState(GameModeAvailabilityState state)
		{
			_buttonStateManager.SetButtonState(state);
		}

		private void Awake()
		{
			_buttonStateManager = new ButtonStateManager(GetComponents<UIButton>(), lockGameObject, unlockedGameObject, lockInfoLabel);

			// Only PlayerLevelTooLow has a message key registered here.
			_buttonStateManager.AddLockMessageInfo(GameModeAvailabilityState.PlayerLevelTooLow, unlockedAtLevel);
		}

		private void OnClick()
		{
			if (classicModeAvailability.GetAvailability() == GameModeAvailabilityState.Enabled) {
				desiredGameMode.ChangeMode(GameModeType.SuddenDeath);
				guiInputController.CloseScreen(GuiScreens.BattleCountdown);
			} 
		}
	}
}
