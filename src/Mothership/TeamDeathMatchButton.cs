/*
 * Follows the same flow as the other mode buttons. Awake wraps this object's UIButtons and lock
 * visuals in a ButtonStateManager. SetButtonState forwards states to that manager and needs Awake
 * to have run first. A click sets team deathmatch only when the injected DoorController reports
 * Enabled.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class TeamDeathMatchButton : MonoBehaviour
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
		internal DoorController teamDeathMatchAvailability { private get; set; }

		public void SetButtonState(GameModeAvailabilityState state)
		{
			_buttonStateManager.SetButtonState(state);
		}

		private void Awake()
		{
			_buttonStateManager = new ButtonStateManager(GetComponents<UIButton>(), lockGameObject, unlockedGameObject, lockInfoLabel);
			// CPUTooLowLocked is paired with the unlockedAtLevel key and is the only state given a
			// message.
			_buttonStateManager.AddLockMessageInfo(GameModeAvailabilityState.CPUTooLowLocked, unlockedAtLevel);
		}

		private void OnClick()
		{
			if (teamDeathMatchAvailability.GetAvailability() == GameModeAvailabilityState.Enabled) {
				desiredGameMode.ChangeMode(GameModeType.TeamDeathMatch);
				guiInputController.CloseScreen(GuiScreens.BattleCountdown);
			}
		}
	}
}
