/*
 * Writes a JSON header file describing the match state for a recording encoder: user name, game
 * state, user list, a reconnect flag and an optional mode block. Writing is enabled only on the
 * Windows player, and elsewhere every entry point returns at once. Subclasses call Register to
 * write a first header and hook world switches and quit, supply GetSaveId, and may fill pageNames
 * and pageTitle. A null argument to Save asks the service for the current group, and the header is
 * written when the answer arrives; a service error only shows an error window.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Svelto.ServiceLayer;

abstract class SaveStateHandler : Svelto.Context.IWaitForFrameworkDestruction
{
	protected List<string> pageNames;
	protected string pageTitle;
	protected bool isCompleted;
	bool _isLoading;
	protected abstract string GetSaveId();
	string _headerPath = string.Empty;
	bool _isEnabled = true;
	public SaveStateHandler()
	{
		this._headerPath = UnityEngine.Application.dataPath;
		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.WindowsPlayer)
		{
			this._headerPath += "/..";
		}
		else
		{
			this._isEnabled = false;
		}
		this._headerPath += "/encoder_temp/BREncoderHeader.txt";
	}
	[Svelto.IoC.Inject]
	internal IDispatchWorldSwitching WorldSwitching
	{
		private get
		{
			return _worldSwitching;
		}
		set
		{
			_worldSwitching = (value);
		}
	}
	[Svelto.IoC.Inject]
	internal IRewardSource ServiceRequests
	{
		private get
		{
			return _serviceRequests;
		}
		set
		{
			_serviceRequests = (value);
		}
	}
	[Svelto.IoC.Inject]
	internal QuitListenerManager LifecycleEvents
	{
		private get
		{
			return _lifecycleEvents;
		}
		set
		{
			_lifecycleEvents = (value);
		}
	}
	protected void Register()
	{
		if (!this._isEnabled)
		{
			return;
		}
		this.Save(null);
		// The enumerator is created here, but its body, which rewrites the header as Loading, runs
		// only when the switch dispatcher iterates it.
		this.WorldSwitching.OnWorldIsSwitching.Add(this.RefreshOnWorldSwitch());
		this.OnWorldSwitching();
		this.LifecycleEvents.AddQuitListener(this.OnQuit);
	}
	public virtual void OnFrameworkDestroyed()
	{
		if (!this._isEnabled)
		{
			return;
		}
		this.OnFrameworkTearDown();
		this.LifecycleEvents.RemoveQuitListener(this.OnQuit);
	}
	/// <summary>
	/// _isLoading makes WriteHeader record Loading as the game state instead of GetSaveId.
	/// </summary>
	protected virtual void RefreshAsLoading()
	{
		if (!this._isEnabled)
		{
			return;
		}
		this._isLoading = true;
		this.RequestSaveData(delegate (ItemGroup2 saveData)
		{
			this.WriteHeader(saveData);
			this._isLoading = false;
		});
	}
	protected virtual void OnWorldSwitching()
	{
	}
	protected virtual void OnFrameworkTearDown()
	{
	}
	protected void Save(ItemGroup2 saveData)
	{
		if (!this._isEnabled)
		{
			return;
		}
		if (saveData != null)
		{
			this.WriteHeader(saveData);
		}
		else
		{
			this.RequestSaveData(this.WriteHeader);
		}
	}
	/// <summary>
	/// Completion stays set: every later header carries reconnect true, and quitting sets it the
	/// same way.
	/// </summary>
	protected void MarkCompleted()
	{
		this.isCompleted = true;
		this.Save(null);
	}
	protected void RequestSaveData(System.Action<ItemGroup2> callback)
	{
		this.ServiceRequests.Create<PlatoonRequest>().SetAnswer(new ServiceAnswer<ItemGroup2>(callback, this.OnServiceError)).Execute();
	}
	private void OnQuit()
	{
		this.isCompleted = true;
		this.Save(null);
	}
	private void WriteHeader(ItemGroup2 saveData)
	{
		string userName = this.GetUserName();
		string[] names = this.GetPageNames(saveData);
		int count = names.Length;
		string title = this.GetPageTitle(saveData);
		// For names ["a","b"] and title "T" this gives {server:{room:user}, gamestate,
		// users:["a","b"], mode:{type:"T",count:2}}; the mode block is left out when there is no
		// title.
		Dictionary<string, object> room = new Dictionary<string, object>();
		room["room"] = userName;
		Dictionary<string, object> header = new Dictionary<string, object>();
		header["server"] = room;
		string gameState;
		if (this._isLoading)
		{
			gameState = PageState.Loading.ToString();
		}
		else
		{
			gameState = this.GetSaveId();
		}
		header["gamestate"] = gameState;
		header["users"] = names;
		if (this.isCompleted)
		{
			header["reconnect"] = true;
		}
		if (title != null)
		{
			Dictionary<string, object> mode = new Dictionary<string, object>();
			mode["type"] = title;
			mode["count"] = count;
			header["mode"] = mode;
		}
		string json = MiniJSON.Json.Serialize(header);
		// FileMode.Create replaces any earlier header, so the file holds only the latest state.
		using (FileStream stream = new FileStream(this._headerPath, FileMode.Create))
		{
			using (StreamWriter writer = new StreamWriter(stream))
			{
				writer.Write(json);
			}
		}
	}
	void OnServiceError(ServiceBehaviour behaviour)
	{
		ErrorWindow.ShowServiceErrorWindow(behaviour);
	}
	IEnumerator RefreshOnWorldSwitch()
	{
		this.RefreshAsLoading();
		yield break;
	}
	/// <summary>
	/// Names come from a custom group's items first, then from pageNames, and otherwise fall back
	/// to the local user alone.
	/// </summary>
	string[] GetPageNames(ItemGroup2 saveData)
	{
		if (saveData.IsCustom())
		{
			auj[] entries = saveData.GetItems();
			return System.Linq.Enumerable.ToArray<string>(System.Linq.Enumerable.Select<auj, string>(entries, (auj entry) => entry.memberUserName));
		}
		if (this.pageNames != null)
		{
			return this.pageNames.ToArray();
		}
		return new string[]
		{
			this.GetUserName()
		};
	}
	/// <summary>
	/// A null title, when neither source gives one, leaves the mode block out of the header.
	/// </summary>
	string GetPageTitle(ItemGroup2 saveData)
	{
		if (saveData.IsCustom())
		{
			return saveData.GetId();
		}
		if (this.pageTitle != null)
		{
			return this.pageTitle;
		}
		return null;
	}
	string GetUserName()
	{
		return Authentication.User.Instance().Username;
	}
	protected enum PageState
	{
		InGame,
		Loading,
		Lobby
	}
	IDispatchWorldSwitching _worldSwitching;
	IRewardSource _serviceRequests;
	QuitListenerManager _lifecycleEvents;
}
