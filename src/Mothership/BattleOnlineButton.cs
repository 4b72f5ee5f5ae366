/*
 * Normal-battle button that shows its lock state through a ButtonStateManager and, on click,
 * selects the normal game mode if that mode is currently enabled.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class BattleOnlineButton : MonoBehaviour
	{
		public GameObject lockGameObject;
		public GameObject unlockedGameObject;
		public UILabel lockInfoLabel;

		public string unlockedAtLevel = "Unlocked at level {0}";

		[Inject] internal GuiInputController guiInputController { private get; set; }
		[Inject] internal IGameModeSelector desiredGameMode { private get; set; }
		[Inject] internal INormalBattleAvailability normalBattleAvailability { private get; set; }

		private ButtonStateManager _buttonStateManager;

		public void SetButtonState(GameModeAvailabilityState aState)
		{
			_buttonStateManager.SetButtonState(aState);
		}
		/// <summary>
		/// Builds the state manager from this object's UIButtons and lock views; SetButtonState
		/// must not run before Awake, since the manager is null until then.
		/// </summary>
		private void Awake()
		{
			_buttonStateManager = new ButtonStateManager(GetComponents<UIButton>(), lockGameObject, unlockedGameObject,
				lockInfoLabel);
			_buttonStateManager.AddLockMessageInfo(GameModeAvailabilityState.PlayerLevelTooLow, unlockedAtLevel);
		}

		private void OnClick()
		{
			// Availability is checked again on click, so an out-of-date lock display cannot start
			// a mode that is disabled.
			if (normalBattleAvailability.GetAvailability() == GameModeAvailabilityState.Enabled)
			{
				desiredGameMode.ChangeMode(GameModeType.Normal);
				guiInputController.CloseScreen(GuiScreens.BattleCountdown);
			}
		}
	}
}
