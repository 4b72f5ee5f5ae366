/*
 * Button with no lock state: every click sets test mode, then passes TestMode to the GUI
 * controller's CloseScreen.
 */
using Svelto.IoC;
using UnityEngine;

namespace Mothership
{
	public class TestModeButton : MonoBehaviour
	{
		[Inject]
		internal GuiInputController guiInputController { private get; set; }

		[Inject]
		internal IGameModeSelector desiredGameMode { private get; set; }

		private void OnClick()
		{
            desiredGameMode.ChangeMode(GameModeType.TestMode);
			guiInputController.CloseScreen(GuiScreens.TestMode);
		}
	}
}
