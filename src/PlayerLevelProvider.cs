/*
 * Fetches the player level once after injection, and notifies subscribers when it arrives or later
 * changes. The level lives in the first slot of the array the request returns. A failed request
 * shows a service error window.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class PlayerLevelProvider : IDependencyInjectable, IPlayerLevel
{
	private uint[] plm_playerLevel;

	/// <summary>
	/// Both events start with an empty handler, so invoking them never needs a null check, even
	/// with no subscribers.
	/// </summary>
	private Action<uint> plm_onPlayerLevelChanged = delegate(uint _playerLevel)
	{
	};

	private Action<uint> plm_onPlayerLevelChangedAfterLoading = delegate(uint _playerLevel)
	{
	};

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get;

		set;
	}

	void IDependencyInjectable.OnDependenciesInjected()
	{
		RequestPlayerLevel();
	}

	public void OnPlayerLevelChanged(Action<uint> _cbAction)
	{
		// A late subscriber gets the current level at once if it has already arrived.
		if (plm_playerLevel != null)
		{
			_cbAction(plm_playerLevel[0]);
		}
		plm_onPlayerLevelChanged += _cbAction;
	}

	public void UnregisterOnPlayerLevelChanged(Action<uint> _cbAction)
	{
		plm_onPlayerLevelChanged -= _cbAction;
	}

	public void OnPlayerLevelChangedAfterLoading(Action<uint> _cbAction)
	{
		plm_onPlayerLevelChangedAfterLoading += _cbAction;
	}

	public void UnregisterOnPlayerLevelChangedAfterLoading(Action<uint> _cbAction)
	{
		plm_onPlayerLevelChangedAfterLoading -= _cbAction;
	}

	public uint GetPlayerLevel()
	{
		return plm_playerLevel[0];
	}

	private bool TrySetPlayerLevel(uint _playerLevel)
	{
		// Returns false before the first answer arrives or when the level is unchanged, so no
		// event fires in either case.
		if (plm_playerLevel != null && plm_playerLevel[0] != _playerLevel)
		{
			plm_playerLevel[0] = _playerLevel;
			plm_onPlayerLevelChanged(plm_playerLevel[0]);
			return true;
		}
		return false;
	}

	public void SetPlayerLevelAfterLoad(uint _playerLevel)
	{
		if (TrySetPlayerLevel(_playerLevel))
		{
			plm_onPlayerLevelChangedAfterLoading(_playerLevel);
		}
	}

	private void RequestPlayerLevel()
	{
		IServiceRequest serviceRequest = RequestFactory.Create<PlayerLevelRequest>().SetAnswer(new ServiceAnswer<uint[]>(_onLevelCheckSuccessful, _onLevelCheckFailed));
		serviceRequest.Execute();
	}

	private void _onLevelCheckSuccessful(uint[] _playerLevel)
	{
		// Only the first answer is adopted; later changes go through SetPlayerLevelAfterLoad.
		if (plm_playerLevel == null)
		{
			plm_playerLevel = _playerLevel;
			plm_onPlayerLevelChanged(plm_playerLevel[0]);
		}
	}

	private void _onLevelCheckFailed(ServiceBehaviour serviceBehaviour)
	{
		ErrorWindow.ShowServiceErrorWindow(serviceBehaviour);
	}
}
