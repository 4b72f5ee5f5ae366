/*
 * Shows an in-game web page for a payment flow. Show builds a loading screen and creates the web
 * view, then asks PaymentService for a token; on success it loads the returned URL and starts
 * watching URL changes. Hide reports to LoginTracker whether the last URL contained a resolved
 * string, detaches the listener, hides the view and the loading screen, and stops the fetch task.
 * A fetch error raises OnFetchFailed and opens an error window.
 */
using System;
using Svelto.IoC;
using UnityEngine;

internal sealed class WebAuthView : IXsollaScreenMediator
{
	private bool urlMatched;
	private Mothership.XsollaUWebKitGUI webGui;
	private UnityEngine.GameObject loadingScreen;
	private Svelto.Tasks.ITaskRoutine fetchTokenTask;
	private PurchaseSyncTicker loginTracker;
	private Svelto.Factories.IGameObjectFactory gameObjectFactory;
	public bool isInteractive = true;

	/// <summary>
	/// Starts with an empty delegate, so OnFetchError can raise it without a null check.
	/// </summary>
	public event Action OnFetchFailed = delegate { };

	public WebAuthView(Mothership.XsollaUWebKitGUI xsollaWebGui)
	{
		webGui = xsollaWebGui;
	}

	void IXsollaScreenMediator.Show(string token)
	{
		// Show does nothing while a web view exists, so repeated calls create one view and one
		// fetch.
		if (this.webGui.webView == null)
		{
			this.ShowLoadingScreen();
			this.webGui.gameObject.SetActive(true);
			this.webGui.webView = UWKWebView.AddToGameObject(this.webGui.gameObject, string.Empty, Screen.width, Screen.height);
			// When Steam can't be used, the Steam ID sent is 0.
			bool flag = SteamSessionHub.GetSteamRetrieval().CanSteamBeUsed();
			WebAuthView t = this;
			Mothership.PaymentService w = new Mothership.PaymentService();
			string x = Authentication.User.Instance().Username;
			bool y = flag;
			ulong num;
			if (flag)
			{
				num = Steamworks.SteamUser.GetSteamID().m_SteamID;
			}
			else
			{
				num = 0uL;
			}
			// OnUrlChanged is subscribed only after the returned URL starts loading.
			t.fetchTokenTask = w.FetchToken(x, y, num, GA.SettingsGA.Build, token, delegate(string tokenFromServer, string url)
			{
				this.webGui.webView.LoadURL(url);
				UWKWebView.EnableInput();
				this.webGui.webView.URLChanged += this.OnUrlChanged;
			}, new Action<Exception>(this.OnFetchError));
		}
	}

	void IXsollaScreenMediator.Hide()
	{
		// Hide expects Show to have run: loadingScreen and fetchTokenTask are set only there.
		// urlMatched is reported before the listener is removed, so it reflects the last URL seen.
		this.LoginTracker.SetSyncing(this.urlMatched);
		this.webGui.webView.URLChanged -= this.OnUrlChanged;
		this.webGui.gameObject.SetActive(false);
		this.HideLoadingScreen();
		this.fetchTokenTask.Stop();
	}

	bool IXsollaScreenMediator.IsShown()
	{
		return this.webGui.gameObject.activeSelf;
	}

	[Inject]
	public PurchaseSyncTicker LoginTracker
	{
		private get
		{
			return this.loginTracker;
		}
		set
		{
			this.loginTracker = value;
		}
	}

	[Inject]
	public Svelto.Factories.IGameObjectFactory GameObjectFactory
	{
		private get
		{
			return this.gameObjectFactory;
		}
		set
		{
			this.gameObjectFactory = value;
		}
	}

	private void OnUrlChanged(UWKWebView view, string url)
	{
		// Each URL change overwrites the flag, so only the most recent URL counts.
		this.urlMatched = url.Contains(StringResolver.ResolveString(1518546274));
	}

	private void ShowLoadingScreen()
	{
		// A new loading screen object is built on each Show; Hide only deactivates it.
		this.loadingScreen = this.GameObjectFactory.Build(StringResolver.ResolveString(1518576713));
		this.loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518546270));
		this.loadingScreen.gameObject.SetActive(true);
	}

	private void HideLoadingScreen()
	{
		this.loadingScreen.gameObject.SetActive(false);
	}

	private void OnFetchError(Exception exception)
	{
		this.OnFetchFailed();
		ErrorWindow.ShowErrorWindow(new GenericErrorData(StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518546224)), StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518546198))), null, true);
	}
}
