/*
 * Runs the pit-mode button. Awake builds a ButtonStateManager that shows the locked or unlocked
 * visuals and maps two lock states to label keys. Outside code then sets the state through
 * SetButtonState. A click picks Pit mode and closes the battle countdown screen only when the
 * spawner reports Enabled.
 */
using UnityEngine;
using Svelto.IoC;
using Svelto.SignalChain;

namespace Mothership
{
	[RequireComponent(typeof(UIButton))]
	public class PitModeButton : MonoBehaviour
	{
		public string platoonNotAllowedKey = "PIT_MODE_BUTTON_LOCKED_GROUP";
		public string unlockedAtLevel = "LOCKED_UNTIL_COMMANDER_LEVEL";

		public GameObject lockGameObject;
		public GameObject unlockedGameObject;
		public UILabel lockInfoLabel;

		ButtonStateManager _buttonStateManager;

		[Inject]
		internal GuiInputController guiInputController
		{
			private get;
			set;
		}

		[Inject]
		internal IGameModeSelector desiredGameMode
		{
			private get;
			set;
		}

		[Inject]
		internal VehicleSpawner pitModeAvailability
		{
			private get;
			set;
		}

		public void SetButtonState (GameModeAvailabilityState buttonState)
		{
			// _buttonStateManager is created in Awake, so this must not be called before Awake has
			// run.
			_buttonStateManager.SetButtonState(buttonState);
		}

		void Awake ()
		{
			_buttonStateManager = new ButtonStateManager(GetComponents<UIButton>(), lockGameObject, unlockedGameObject, lockInfoLabel);

			_buttonStateManager.AddLockMessageInfo (GameModeAvailabilityState.PlatoonLocked, platoonNotAllowedKey);
			_buttonStateManager.AddLockMessageInfo (GameModeAvailabilityState.PlayerLevelTooLow, unlockedAtLevel);
		}

		void OnClick ()
		{
			// Availability is checked again at click time instead of trusting the displayed state.
			// Any value other than Enabled ignores the click.
			if (pitModeAvailability.GetAvailability () == GameModeAvailabilityState.Enabled)
			{
				desiredGameMode.ChangeMode (GameModeType.Pit);
				guiInputController.CloseScreen (GuiScreens.BattleCountdown);
			}
		}
	}
}
