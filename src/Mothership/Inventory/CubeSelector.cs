/*
 * Shows and hides a cube picker panel and tracks whether it is open. On Start it registers itself
 * with the injected presenter under its screen type. It forwards every chain signal it receives to
 * that presenter.
 */
using UnityEngine;
using Svelto.SignalChain;
using Svelto.IoC;
using Mothership;
namespace Mothership.Inventory
{
	public sealed class CubeSelector : MonoBehaviour, IChainListener, IChainRoot
	{
		public ScreenType screenType;
		public GameObject buildConfirmPopup;
		public UIToggle dontShowAgainCheckbox;

		
		[Inject]
		internal DialogueSystem presenter
		{
			private get; set;
		}

		bool _isActive;

		void Start()
		{
			presenter.RegisterScreenSelector(this.screenType, this);
			Hide();
		}

		public void Show()
		{
			_isActive = true;
			gameObject.SetActive(true);
			PurchaseFeedbackHelper.OnCubeSelectorScreenOpen();
		}

		public void Hide()
		{
			// This also closes the confirm popup, so the next Show opens the panel without it.
			_isActive = false;
			buildConfirmPopup.SetActive(false);
			gameObject.SetActive(false);
		}

		public bool IsActive()
		{
			return _isActive;
		}

		public void Listen(object obj)
		{
			presenter.HandleSignal(obj);
		}

		public void ShowBuildConfirmPopUp(bool show)
		{
			buildConfirmPopup.SetActive (show);
		}

		internal bool GetToggleButtonstate()
		{
			return dontShowAgainCheckbox.value;
		}
	}
}
