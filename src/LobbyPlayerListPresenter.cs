/*
 * Keeps a list of lobby player-list views and passes each player join and leave event on to every
 * one of them. It subscribes to the event registry once dependencies are injected and unsubscribes
 * when the framework is destroyed, so the handlers run only between those two calls. On game start
 * it closes every view, marks the lobby as closed and fires the close callback. It also holds the
 * avatar atlas and its rects, and reports ready only after both have been injected.
 */
using UnityEngine;
using System.Collections.Generic;
using Svelto.Context;

public sealed class LobbyPlayerListPresenter: AvatarInjectorService, IDependencyInjectable, IWaitForFrameworkDestruction
{
	CubeEventsRegistry		_eventBroker;
	bool					_isReady;
	readonly List<LobbyPlayerListView> _views = new List<LobbyPlayerListView>();

	bool					_hasBeenClosedFromTheInitialLobbyScreen;

	public System.Action OnInitialLobbyGuiClose = delegate { };

	public LobbyPlayerListPresenter()
	{
		// The lobby starts out closed unless aim is locked; AddView uses the same check, so views
		// are only shown while aim is locked.
		SetHasBeenClosedFromTheInitialLobbyScreen(!GameModeProvider.IsAimLocked());
	}

	[Svelto.IoC.Inject]
	internal CubeEventsRegistry EventBroker { private get { return _eventBroker; } set { _eventBroker = value; } }

	#region IDependencyInjectable
	void IDependencyInjectable.OnDependenciesInjected()
	{
		EventBroker.SubscribePlayerJoined(HandlePlayerJoined);
		EventBroker.SubscribePlayerLeft(HandlePlayerLeft);
	}
	#endregion

	#region IWaitForFrameworkDestruction
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		EventBroker.UnsubscribePlayerJoined(HandlePlayerJoined);
		EventBroker.UnsubscribePlayerLeft(HandlePlayerLeft);
	}
	#endregion

	public bool IsReady
	{
		get { return _isReady; }
	}

	void SetIsReady(bool value)
	{
		_isReady = value;
	}

	void SetHasBeenClosedFromTheInitialLobbyScreen(bool value)
	{
		_hasBeenClosedFromTheInitialLobbyScreen = value;
	}

	public bool hasBeenClosed
	{
		get { return _hasBeenClosedFromTheInitialLobbyScreen; }
	}

	Dictionary<string, Rect> _avatarAtlasRects;
	public Dictionary<string, Rect> AvatarAtlasRects { get { return _avatarAtlasRects; } }

	void SetAvatarAtlasRects(Dictionary<string, Rect> value)
	{
		_avatarAtlasRects = value;
	}

	Texture2D _avatarAtlas;
	public Texture2D AvatarAtlas { get { return _avatarAtlas; } }

	void SetAvatarAtlas(Texture2D value)
	{
		_avatarAtlas = value;
	}

	public void AddView(LobbyPlayerListView view)
	{
		_views.Add(view);
		// A view added while aim is unlocked starts hidden, which matches the closed flag set in
		// the constructor.
		view.gameObject.SetActive(GameModeProvider.IsAimLocked());
	}

	public void RemoveView(LobbyPlayerListView view)
	{
		_views.Remove(view);
	}

	internal void HandlePlayerJoined(CubeChangedData data)
	{
		for (int i = 0; i < _views.Count; ++i )
		{
			_views[i].PlayerJoined(data.teamIndex, data.isMyTeam);
		}
	}

	internal void HandlePlayerLeft(ItemRecord data)
	{
		for (int i = 0; i < _views.Count; ++i )
		{
			_views[i].PlayerLeft(data.Name);
		}
	}

	public void OnGameStart()
	{
		for (int i = 0; i < _views.Count; ++i )
		{
			_views[i].Close();
		}

		SetHasBeenClosedFromTheInitialLobbyScreen(true);

		OnInitialLobbyGuiClose();
		// Resetting to an empty delegate makes each subscriber run once even if OnGameStart is
		// called again, and the next invoke does not hit null.
		OnInitialLobbyGuiClose = delegate { };

		Utility.Console.Log("Received RPC_BEGIN_GAME (LobbyPlayerListPresenter)");
	}

	public void InjectMultiplayerAvatars(Texture2D avatarAtlas, Dictionary<string, Rect> rects)
	{
		SetAvatarAtlas(avatarAtlas);
		SetAvatarAtlasRects(rects);

		// IsReady turns true on this call whatever values are passed, including null ones.
		SetIsReady(true);
	}
}
