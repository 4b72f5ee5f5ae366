/*
 * Shows a loading screen GameObject built by the factory and blocks keyboard shortcuts while it is
 * up; hiding restores a shortcut mode and destroys the screen. With byDefault true, the mode saved
 * when the screen was built is restored; otherwise hiding sets AllShortCuts. Framework destruction
 * hides the screen.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class LoadingScreenController : Svelto.Context.IWaitForFrameworkDestruction
{
	[Inject]
	internal Svelto.Factories.IGameObjectFactory GameObjectFactory { private get; set; }

	[Inject]
	internal GameStateStore ShortCutService { private get; set; }

	public void ShowLoadingScreen(bool byDefault)
	{
		this._byDefault = byDefault;
		// Only a call made while no screen exists builds one and saves the previous mode; repeated
		// calls just apply NoKeyboardInputAllowed again.
		if (this._loadingScreen == null)
		{
			if (this._byDefault)
			{
				this._previousShortcutMode = this.ShortCutService.GetShortCutMode();
			}
			this._loadingScreen = this.GameObjectFactory.Build(StringResolver.ResolveString(1518591048));
			this._loadingScreen.name = StringResolver.ResolveString(1518550767);
			this._loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518590976));
			this._loadingScreen.SetActive(true);
		}
		this.ShortCutService.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);
	}

	public void HideLoadingScreen()
	{
		this.ShortCutService.SetShortCutMode((!this._byDefault) ? ShortCutMode.AllShortCuts : this._previousShortcutMode);
		// The field is not cleared; Unity's null check on the destroyed object is what lets
		// ShowLoadingScreen build a new screen later.
		if (this._loadingScreen)
		{
			Object.Destroy(this._loadingScreen);
		}
	}

	void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		this.HideLoadingScreen();
	}

	private bool _byDefault;

	private ShortCutMode _previousShortcutMode;

	private GameObject _loadingScreen;
}
