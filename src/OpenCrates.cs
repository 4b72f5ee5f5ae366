/*
 * Drives the salvage crate opening screen: a PlayMaker state machine calls into
 * SalvageCrateScreenController through registered commands and data requests, and the controller
 * answers from the current LootCrate or from fresh crate-list service requests. Advancing to the
 * next crate redeems the open crate and reloads the list in parallel, and two flags keep the state
 * machine from proceeding until both answers have arrived. Cube lookups share one indexing scheme,
 * with normal cubes first and premium cubes after them. The file also holds a command that shows a
 * generic error window, a command that forwards a world update request to a router, and a helper
 * that picks random wander targets around a transform.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Fabric;
using HutongGames.PlayMaker;
using PlayMaker;
using Svelto.Command;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Factories;
using Svelto.ServiceLayer;
using Svelto.Tasks;

using UnityEngine;

using Loot;

/// <summary>
/// Holds the crate being opened and the handlers the state machine uses. SetCrateDisplay must
/// supply the display before any handler that touches _crateDisplay runs.
/// </summary>
internal sealed class SalvageCrateScreenController : ICommandRegistrar, GuiScreenBase, IDependencyInjectable, IRequestRegistrar, IWaitForFrameworkDestruction, Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Receives a cube's name, batch quantity and rarity. ReceiveSingleCube and RefreshCubeAwards
	/// invoke it without a null check, so a listener must be attached before either runs.
	/// </summary>
	public Action<string, uint, CubeRarity> OnCubeAwarded;
	private OpenSalvageCrateDisplay _crateDisplay = null;	
	/// <summary>
	/// Container for up to eight cube slot objects. It is created in OnDependenciesInjected, filled
	/// through BuildCrateSlotCubesCommand, and read by the cube game object request and
	/// DestroyCubeList.
	/// </summary>
	private Mothership.SalvageCrateGameObjectData _cubeGameObjectData = null;
	/// <summary>
	/// Crate that every cube request reads. It is null before loading, after the finished state,
	/// and when no unopened crate remains.
	/// </summary>
	private LootCrate _currentCrate		   = null;
	
	private GameObject _loadingScreen      = null;

    /// <summary>
    /// GUID of the crate being redeemed. It is set when advancing, used to skip that crate in the
    /// refreshed list, and sent by the flush request.
    /// </summary>
    private string _openingCrateGUID   = string.Empty;
    /// <summary>
    /// Both flags start true, so the state machine may proceed before any crate is opened.
    /// Advancing sets both to false, and the two service answers set them back independently.
    /// </summary>
    private bool _awardReceived        = true;
    private bool _crateDataReady       = true;

	[Inject] internal GameStateStore ScreenNavigator 			 	  { private get; set; }
	[Inject] internal Svelto.Factories.IGameObjectFactory GameObjectFactory { get; set; }	
	[Inject] internal ICubeFactory CubeFactory         	      { private get; set; }
	[Inject] internal ICubeList CubeList						  { private get; set; }
	[Inject] internal CubeConfig InventoryService         		  { private get; set; }
    [Inject] internal CommandBuilder CommandBuilder   { private get; set; }
    [Inject] internal IServiceRequestFactory ServiceRequestFactory { private get; set; }
    [Inject] internal EnemyWaveSystem PlayerState			  { private get; set; }
		
	public GuiScreens GetScreenType()
	{
		return GuiScreens.OpenSalvageCrateScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.OffScreen;
	}

	public ShortCutMode GetShortCutMode()
    {
        return ShortCutMode.NoKeyboardInputAllowed;
    }
    
	public bool HasBackground() 
	{ 
		return true; 
	}

    public bool RequiresCursorUnlock()
    {
        return false;
    }

	public void EnableBackground(bool activate) 
	{		
	}	

	#region Utility
	public bool HasDisplay()
	{
		return _crateDisplay != null;
	}

    private LootCrate GetCurrentCrate()
    {
        return _currentCrate;
    }

	public bool HasCurrentCrate()
	{
		if (_currentCrate != null)
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Coroutine that fetches the unopened crate list, with fallback enabled, and waits on it
	/// through AsyncTask. On a service error the caller's delegate runs, unopenedCrates stays null
	/// and no crate is chosen.
	/// </summary>
	public IEnumerator LoadCratesRoutine(Action<ServiceBehaviour> error)
	{
		List<LootCrate> unopenedCrates = null;
		
		var answer = new ServiceAnswer<List<LootCrate>>
		(
			delegate(List<LootCrate> crates)
			{
				unopenedCrates = crates;
				Utility.Console.Log(StringResolver.ResolveString(1518550470) + unopenedCrates.Count + StringResolver.ResolveString(1518580713));
			},
			error
		);

        var command   = new LootCrateRequestData();
        var execution = ServiceRequestFactory.Create<CrateListRequest, LootCrateRequestData>(command);
        execution.SetAnswer(answer);
        execution.EnableFallback();

        yield return new AsyncTask(execution);

		// Clear current guid
		_openingCrateGUID = string.Empty;
		
		// An already chosen crate is kept. Otherwise the first listed crate becomes current: with
		// three crates, index 0 is selected and the other two wait for later advances. The flags
		// below are reset even when the request failed.
		if (_currentCrate == null && unopenedCrates != null && unopenedCrates.Count > 0)
		{
			_currentCrate = unopenedCrates[0];
		}
		
		// Award received and crate data ready
		_awardReceived  = true;
		_crateDataReady = true;
	}	
	#endregion

	#region Playmaker Commands
	/// <summary>
	/// Maps each PlayMaker command parameter type to its handler. The state machine triggers a
	/// handler by issuing a command with that parameter type.
	/// </summary>
	void ICommandRegistrar.__n7eef728f6e51cfc64743e88e(System.Action<System.Action<IInputParametersProvider>, Type> binder) 
	{
		binder
		(
			GenerateCubeGameObjects, 
			typeof(PlayMaker.GenerateNextSetOfGameObjectsCommandParameters)
		);

		binder
		(
			parameters =>
			{
                Utility.Console.Log(StringResolver.ResolveString(1518550422));
                
                // Requires a current crate. It records the crate being opened and blocks
                // proceeding, then fires the redeem and the list refresh without waiting for
                // either.
                _openingCrateGUID = _currentCrate.guid;
                
                // Award not received and crate data not ready
                _awardReceived  = false;
                _crateDataReady = false;
                
				RedeemCrate(_openingCrateGUID);

				// OnUnopenedCratesReceived skips the crate whose GUID matches _openingCrateGUID if
				// it is still listed.
				IServiceAnswer<List<LootCrate>> answer = new ServiceAnswer<List<LootCrate>>(OnUnopenedCratesReceived, ErrorWindow.ShowServiceErrorWindow);
				var execution = ServiceRequestFactory.Create<CrateListRequest, LootCrateRequestData>(new LootCrateRequestData());
				execution.SetAnswer(answer).Execute();
			}, 
			typeof(PlayMaker.AdvanceToNextCrateNodeCommandParameters)
		);

		binder
		(
			parameters =>
			{
				// A true input shows the cube list side panel and false hides it.
				var open = parameters.GetInputParameters<bool>();
				if (open == true)
				{
					_crateDisplay.ShowCubeListPanel();
				}
				else
				{
					_crateDisplay.HideCubeListPanel();
				}
			}, 
			typeof(PlayMaker.ToggleSidePanelNodeCommandParameters)
		);

		binder
		(
			parameters =>
			{
				var open = parameters.GetInputParameters<bool>();
				
				// Source-specific info comes from fixed extraData slots: slot 1 holds the daily
				// category as an integer, slot 0 the single player mission ID, and slot 2 a string
				// table key for rebates. Other sources set no extra info before the panel toggles.
				var crate = GetCurrentCrate();
				if (crate.crateSource == CrateSource.DailyLogin)
				{
					var category = (CrateCategory)Convert.ToInt32(crate.extraData[1]);
					_crateDisplay.setDailyCrateInfo(crate.crateType, category);
				}
				else if (crate.crateSource == CrateSource.Singleplayer)
				{
					var missionID = Convert.ToInt32(crate.extraData[0]);
					_crateDisplay.setSinglePlayerCrateInfo(missionID);
				}
				else if (crate.crateSource == CrateSource.Rebate)
				{
					var rebateDescriptionId = crate.extraData[2];
					_crateDisplay.setRebateCrateInfo(StringTable.Instance.GetString(rebateDescriptionId));
				}
				_crateDisplay.ToggleAwardPanel(open, crate.crateSource, crate.crateType);
			}, 			
			typeof(PlayMaker.ToggleAwardPanelNodeCommandParameters)
		);

		binder
		(
			parameters =>
			{
				var numCrates = parameters.GetInputParameters<int>();
				
				_crateDisplay.SetNumCratesRemaining(numCrates);
			}, 
			typeof(PlayMaker.UpdateNumCratesRemainingLabelNodeInputParameters)
		);
		
		binder
		(
			ReceiveSingleCube, 
			typeof(PlayMaker.ReceiveSingleCubeNodeInputParameters)
		);

		binder
		(
			ShowCubeHintPopup, 
			typeof(PlayMaker.ShowPopupNodeCommandParameters)
		);

		binder
		(
			CreateInjectedGameObject, 
			typeof(CreateGameObjectWithInjectCommandParameters)
		);
        
        binder
        (
			parameters =>
            {
                var on = parameters.GetInputParameters<bool>();
				if (on)
				{
					ShowLoadingScreen();
				}
				else
				{
					HideLoadingScreen();
				}
			},
			typeof(PlayMaker.ToggleLoadingUICommandInputParameters)
        );

		binder
		(
			parameters =>
			{
				var sound     = parameters.GetInputParameters<string>();
				var eventType = parameters.GetInputParameters<EventAction>();

				EventManager.Instance.PostEvent(sound, eventType);
			}, 
			typeof(PlayMaker.PlayAudioEventNodeCommandParameters)
		);
		
		binder
		(
			parameters =>
			{
				// Dropping the current crate lets the next LoadCratesRoutine pick a fresh one. The
				// navigator then shows the screen it tracks as current.
				_currentCrate = null;
			
				ScreenNavigator.ShowCurrentScreen();
			},
			typeof(PlayMaker.FinishedReachedStateNodeInputParameters)
		);		
	}
	#endregion

	#region Playmaker Requests
	/// <summary>
	/// Registers the data requests the state machine queries. Each handler assigns a result and
	/// then calls Execute on the request; handlers that query the service do this only inside the
	/// service answer.
	/// </summary>
	void IRequestRegistrar.RegisterPlayMakerRequests(Action<Type, Action<IPlayMakerDataRequest>> binder)
	{
		binder
		(
			typeof(PlayMaker.GetCubeQuantityRequest),
			request =>
			{
				var parameters = request.GetInputParameters<GetCubeQuantityRequestInputParameters>();

				var crate  = GetCurrentCrate();

				uint numCubes = 0;
				// Cube indices cover normal cubes first, then premium. With 3 normal and 2 premium
				// cubes, index 4 maps to premiumCubes[1].
				var normalCubeIndex = crate.normalCubes.Count;
				if (parameters.CubeIndex < normalCubeIndex)
				{
					numCubes = crate.normalCubes[parameters.CubeIndex].numberCubes;
				}
				else
				{
					// Premium cube
					var premiumCubeIndex = parameters.CubeIndex - normalCubeIndex;
					numCubes = crate.premiumCubes[premiumCubeIndex].numberCubes;
				}

                request.AssignResults<GetCubeQuantityRequestResult>(new GetCubeQuantityRequestResult((uint)numCubes));
				request.Execute();
			}
		);

		binder
        (
            typeof(PlayMaker.GetCubeGameObjectsRequest),
            request =>
            {
                GetCubeGameObjectsRequestReturnResult result = new GetCubeGameObjectsRequestReturnResult();
                // Always returns eight slots, null entries included. Only filled slots are
                // counted, and the count is halved for both regular and premium, so 6 filled slots
                // give 3 and 3.
                result.cubeGameObjects = Array.CreateInstance(typeof(GameObject), 8);
                var numCubes = 0;
                for(int i = 0; i < 8; ++i)
                {
					result.cubeGameObjects.SetValue(_cubeGameObjectData.GetGameObject(i), i);
					if (_cubeGameObjectData.GetGameObject(i) != null)
					{
						numCubes++;
					}
                }
                result.numberOfRegularCubesInCrate = numCubes / 2;
                result.numberOfPremiumCubesInCrate = numCubes / 2;
                request.AssignResults(result);
                request.Execute();
            }
        );

        binder
        (
            typeof(PlayMaker.GetCrateTypeRequest),
            request =>
            {
                var crate = GetCurrentCrate();
                // Besides answering the request, this updates the crate icon on the display.
                _crateDisplay.SetCurrentCrateIcon(crate.crateType);
                request.AssignResults(new PlayMaker.GetCrateTypeRequestResult(crate.crateType));
                Utility.Console.Log(StringResolver.ResolveString(1518550345) + crate.crateType.ToString() + StringResolver.ResolveString(1518550306));
                request.Execute();
            }
        );

        binder
        (
            typeof(PlayMaker.GetCubeIsPremiumRequest), 
            IsCubeCratePremium
        );

		binder
		(
			typeof(PlayMaker.GetCubeRarityRequest), 
			request =>
			{
				var parameters = request.GetInputParameters<GetCubeRarityRequestInputParameters>();
				var crate = GetCurrentCrate();
				
				var info = new LootCrate.LootCrateCubeInfo();
				// GetInfoAboutCube fills the info struct by reference for the combined cube index.
				crate.GetInfoAboutCube(parameters.CubeIndex, ref info);
				
				request.AssignResults<GetCubeRarityRequestResult>(new GetCubeRarityRequestResult(info.rarity));
				request.Execute();
			}
		);

        binder
        (
			typeof(PlayMaker.GetCubeNameRequest),
			request =>
			{
				var parameters = request.GetInputParameters<GetCubeNameRequestInputParameters>();				
				var name = string.Empty; 
				
				var crate  = GetCurrentCrate();
				var info = new LootCrate.LootCrateCubeInfo();
				crate.GetInfoAboutCube(parameters.CubeIndex, ref info);
					
				// The cube's type data supplies the string table key for its display name.
				var cubeTypeData = CubeList.CubeTypeDataOf(new CubeTypeID(info.cubeID));
				name = StringTable.Instance.GetString(cubeTypeData.nameStrKey);
				request.AssignResults(new GetCubeNameRequestResult(name));
				request.Execute();
			}
        );
		
		binder
		(
			typeof(PlayMaker.HasMoreCratesLeftRequest), 
			HasMoreCratesLeftRequest
		);
		
		binder
		(
			typeof(PlayMaker.GetNumCratesRemainingRequest), 
			GetNumCratesRemaining
		);

		binder
		(
			typeof(PlayMaker.GetPlayerIsPremiumRequest), 
			request =>
			{
                var crate = GetCurrentCrate();
                // The player counts as premium when PlayerState.tao() is true or the crate unlocks
                // premium items. The buy button is shown only when neither holds.
                var playerIsPremium = PlayerState.tao() || crate.UnlockPremiumItems();
                _crateDisplay.ToggleBuyPremiumButton(!playerIsPremium);
                request.AssignResults<GetPlayerIsPremiumRequestResult>(new GetPlayerIsPremiumRequestResult(playerIsPremium));
				request.Execute();
			}
		);
		
		binder
		(
			typeof(PlayMaker.CanProceedToNextCrateRequest), 
			request =>
			{
				// Safe to proceed if award received from server and crate data is ready
				if (_awardReceived == true && _crateDataReady == true)
				{
					request.AssignResults<CanProceedToNextCrateRequestReturn>(new CanProceedToNextCrateRequestReturn(true));
				}
				else
				{
					request.AssignResults<CanProceedToNextCrateRequestReturn>(new CanProceedToNextCrateRequestReturn(false));
				}
				request.Execute();				
			}
		);

		binder
		(
			typeof(PlayMaker.FlushLastCrateAndInventoryRequest), 
			FlushLastCrateAndInventory
		);
	}
	#endregion

	#region Playmaker Binder Implementations

	/// <summary>
	/// Queries the service for a fresh crate list instead of reading _currentCrate, and answers
	/// only inside the service answer. On a service error the error window is shown and the request
	/// is never executed.
	/// </summary>
	private void HasMoreCratesLeftRequest(IPlayMakerDataRequest request)
	{
		IServiceAnswer<List<LootCrate>> answer = new ServiceAnswer<List<LootCrate>>
		(
			delegate(List<LootCrate> crates)
			{
				var hasMoreCrates = crates.Count > 0;
				var numCrates = crates.Count;
                request.AssignResults<HasMoreCratesLeftRequestReturn>(new HasMoreCratesLeftRequestReturn(hasMoreCrates, numCrates));
				request.Execute();
			},
			ErrorWindow.ShowServiceErrorWindow
		);

        var execution = ServiceRequestFactory.Create<CrateListRequest, LootCrateRequestData>(new LootCrateRequestData());
        execution.SetAnswer(answer).Execute();
	}
	
	/// <summary>
	/// Same pattern as HasMoreCratesLeftRequest: the answer carries the count of the freshly
	/// fetched list.
	/// </summary>
	public void GetNumCratesRemaining (IPlayMakerDataRequest request)
	{
		IServiceAnswer<List<LootCrate>> answer = new ServiceAnswer<List<LootCrate>>
		(
			delegate(List<LootCrate> crates)
			{
                request.AssignResults<GetNumCratesRemainingRequestResult>(new GetNumCratesRemainingRequestResult(crates.Count));
				request.Execute();
			},
			ErrorWindow.ShowServiceErrorWindow
		);

        var execution = ServiceRequestFactory.Create<CrateListRequest, LootCrateRequestData>(new LootCrateRequestData());
        execution.SetAnswer(answer).Execute();
	}

	/// <summary>
	/// Answers whether the cube at the combined index is premium, using the same info lookup as the
	/// rarity and name requests.
	/// </summary>
	private void IsCubeCratePremium (IPlayMakerDataRequest request)
	{
		var parameters = request.GetInputParameters<GetCubeIsPremiumRequestInputParameters>();
		var crate = GetCurrentCrate();
		
		var info = new LootCrate.LootCrateCubeInfo();
		crate.GetInfoAboutCube(parameters.CubeIndex, ref info);
		
		request.AssignResults<GetCubeIsPremiumRequestResult>(new GetCubeIsPremiumRequestResult(info.isPremium));
		request.Execute();
	}


	/// <summary>
	/// Must be called before the screen opens, because IsActive and most handlers dereference
	/// _crateDisplay.
	/// </summary>
	public void SetCrateDisplay(OpenSalvageCrateDisplay loginReward)
	{		
		_crateDisplay = loginReward;
	}
	
	public bool IsActive() {
		return _crateDisplay.IsActive();
	}

	/// <summary>
	/// If the display is not active yet, this builds the screen and its state machine. If it
	/// already runs, only the remaining-crates label is set to nCrates.
	/// </summary>
	public void OpenScreen(int nCrates)
	{
		ScreenNavigator.ShowScreen(GuiScreens.OpenSalvageCrateScreen);
		
		if (!IsActive())
		{			
			_crateDisplay.SetupScreenAndStateMachine();
		}
		else
		{
			_crateDisplay.SetNumCratesRemaining(nCrates);
		}
	}

	/// <summary>
	/// Showing the display is a side effect of this query, and opening is always allowed.
	/// </summary>
	public ScreenOpenResult GetOpenResult()
	{
		_crateDisplay.Show();
		return ScreenOpenResult.Allowed;
	}
	
	/// <summary>
	/// Destroys the cube slot objects before hiding, so a later open starts with empty slots.
	/// </summary>
	public bool Hide()
	{
		DestroyCubeList();

		_crateDisplay.HideScreen();
		return true;
	}
	
	/// <summary>
	/// Walks the fixed eight slots, destroys each filled one, then clears the stored references.
	/// </summary>
	private void DestroyCubeList()
	{
		for (var i = 0; i < 8; ++i)
		{
			var obj = _cubeGameObjectData.GetGameObject(i);
			if(obj != null)
			{
				GameObject.Destroy(obj);
			}
		}
		
		_cubeGameObjectData.ClearGameObjects();
	}

	#endregion

	#region Internal Helpers
	
	/// <summary>
	/// Creates the slot container and subscribes RefreshCubeAwards to PlayerState's
	/// remaining-changed notifications. OnFrameworkDestroyed removes that subscription.
	/// </summary>
	void IDependencyInjectable.OnDependenciesInjected()
	{
		_cubeGameObjectData = new Mothership.SalvageCrateGameObjectData();
		
		PlayerState.AddRemainingChangedListener(RefreshCubeAwards);
	}
	
	void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
	{
		PlayerState.RemoveRemainingChangedListener(RefreshCubeAwards);
		_crateDisplay = null;
	}

	/// <summary>
	/// Reads the index, visibility and anchor object from the command. Normal cubes always unlock
	/// the popup; premium cubes unlock it only when the crate unlocks premium items or
	/// PlayerState.tao() is true. Hiding passes no anchor and a locked flag.
	/// </summary>
	public void ShowCubeHintPopup(IInputParametersProvider cmd)
	{		
		var crate = GetCurrentCrate();
		var index = cmd.GetInputParameters<int>();
		var on = cmd.GetInputParameters<bool>();
		var obj = cmd.GetInputParameters<GameObject>();
		
		uint cubeId = 0;
		
		Loot.CubeRarity rarity = Loot.CubeRarity.Undefined;
		
		var normalCubeIndex = crate.normalCubes.Count; 
		var isPremiumCube = false;
		if (index < normalCubeIndex)
		{
			//normal cube
			cubeId = crate.normalCubes[index].cubeId;
			rarity = crate.normalCubes[index].rarity;
		}
		else
		{
			//premium cube
			isPremiumCube = true;
			var premiumCubeIndex = index - normalCubeIndex;
			cubeId = crate.premiumCubes[premiumCubeIndex].cubeId;
			rarity = crate.premiumCubes[premiumCubeIndex].rarity;
		}
		
		var cube = CubeList.CubeTypeDataOf(new CubeTypeID(cubeId));
		
        bool unlockCubePopup = crate.UnlockPremiumItems()
            || (isPremiumCube && PlayerState.tao())
            || (!isPremiumCube);

		if(on)
		{
            _crateDisplay.ToggleCubeHintPopupOn(true, index, obj, unlockCubePopup);
			_crateDisplay.SetCubeHintPopupInfo(cube, rarity);
		}
		else
		{
			_crateDisplay.ToggleCubeHintPopupOn(false,index, null, false);
		}
	}

	/// <summary>
	/// Awards the cube at the combined index through OnCubeAwarded unless it is premium and neither
	/// the crate nor PlayerState.tao() allows premium items. A blocked cube raises nothing.
	/// </summary>
	public void ReceiveSingleCube(IInputParametersProvider cmd)
	{
		var index = cmd.GetInputParameters<int>();

		var crate = GetCurrentCrate();

		var info = new LootCrate.LootCrateCubeInfo();
		crate.GetInfoAboutCube(index, ref info);
		
		var cubeType = CubeList.CubeTypeDataOf(new CubeTypeID(info.cubeID));
		var cubeName = StringTable.Instance.GetString(cubeType.nameStrKey);
		
        bool isValid = crate.UnlockPremiumItems()
            || PlayerState.tao()
            || (!info.isPremium);

		if (isValid)
		{
			OnCubeAwarded(cubeName, info.cubeBatchQuantity, info.rarity);
		}
	}
	
	/// <summary>
	/// Runs on PlayerState's remaining-changed notification. When the display is active, it raises
	/// OnCubeAwarded again for each premium cube of the current crate, then posts one audio
	/// command.
	/// </summary>
	public void RefreshCubeAwards(TimeSpan dt)
	{
		if (!HasDisplay() || !_crateDisplay.IsActive())
			return;

		var crate = GetCurrentCrate();
		
		var normalCubeIndex = crate.normalCubes.Count;
		
		var totalCubes = crate.normalCubes.Count + crate.premiumCubes.Count;
		// The loop covers all indices but acts only from normalCubeIndex on. With 2 normal and 3
		// premium cubes, i = 2, 3, 4 map to premiumCubes[0], [1], [2].
		for (var i = 0; i < totalCubes; ++i)
		{
			if (i >= normalCubeIndex)
			{
				var premiumCubeIndex = i - normalCubeIndex;
				var cubeId = crate.premiumCubes[premiumCubeIndex].cubeId;
				var cubeTypeData = CubeList.CubeTypeDataOf(new CubeTypeID(cubeId));
				var name = StringTable.Instance.GetString(cubeTypeData.nameStrKey);
				var numCubes = crate.premiumCubes[premiumCubeIndex].numberCubes;
				
				var rarity = crate.premiumCubes[premiumCubeIndex].rarity;
				
				OnCubeAwarded(name, numCubes, rarity);
			}
		}
		
		var sound = new NameHolder(StringResolver.ResolveString(1518550456));
		CommandBuilder.Build<AudioCommand>()
            .Inject(sound.text)
            .Execute();
	}

	/// <summary>
	/// Builds the named object through the factory and detaches it to the scene root. It then
	/// places it at the given world position and rotation and hands it to the FSM by writing the
	/// FsmGameObject value.
	/// </summary>
	public void CreateInjectedGameObject(IInputParametersProvider cmd)
	{
		var name = cmd.GetInputParameters<string>();
		var fsmObject = cmd.GetInputParameters<FsmGameObject>();
		var obj = GameObjectFactory.Build(name);
		obj.transform.parent = null;
		obj.transform.position = cmd.GetInputParameters<UnityEngine.Vector3>();
		obj.transform.rotation = cmd.GetInputParameters<UnityEngine.Quaternion>();
		fsmObject.Value = obj;
	}

	/// <summary>
	/// The request is built from _openingCrateGUID, which the advance handler sets to guid just
	/// before calling, so guid only feeds the log. The success answer sets _awardReceived. On an
	/// error the error window shows and the flag stays false until LoadCratesRoutine resets it.
	/// </summary>
	private void RedeemCrate(string guid)
	{
		var request = ServiceRequestFactory.Create<INameRequest, PlayerNameInfo>(new PlayerNameInfo(_openingCrateGUID));
		request.SetAnswer(new ServiceAnswer<bool>
		(
			delegate(bool success)
			{
				Utility.Console.Log(guid + StringResolver.ResolveString(1518550519));
				_awardReceived = true;
			},
			ErrorWindow.ShowServiceErrorWindow
		)).Execute();
	}

	/// <summary>
	/// Picks the first listed crate, or the second when the first is the one being opened. [A, B]
	/// with A opening gives B, [A] with A opening gives null, and [B, C] gives B. Crate data is
	/// marked ready in every case.
	/// </summary>
	private void OnUnopenedCratesReceived(List<LootCrate> crates)
	{
		_currentCrate = null;
		LootCrate nextCrate = null;
		if (crates.Count > 0)
		{
			nextCrate = crates[0];
			if (nextCrate.guid.CompareTo(_openingCrateGUID) == 0)
			{
				nextCrate = crates.Count > 1 ? crates[1] : null;
			}
		}
		_currentCrate = nextCrate;
		_crateDataReady = true;
	}

	/// <summary>
	/// Collects the current crate's cube IDs, normal cubes first and premium after. It passes them
	/// to BuildCrateSlotCubesCommand together with the shared slot container and the requested set
	/// index.
	/// </summary>
	public void GenerateCubeGameObjects(IInputParametersProvider cmd)
	{
		var setIndex = cmd.GetInputParameters<int>();
		var cubeIds = new List<uint>();
		uint cubeId = 0;
		var crate = GetCurrentCrate();
		var normalCubeIndex = crate.normalCubes.Count;

		var totalCubes = crate.normalCubes.Count + crate.premiumCubes.Count;
		for (var i = 0; i < totalCubes; ++i)
		{
			if (i < normalCubeIndex)
			{
				cubeId = crate.normalCubes[i].cubeId;
			}
			else
			{
				var premiumCubeIndex = i - normalCubeIndex;
				cubeId = crate.premiumCubes[premiumCubeIndex].cubeId;
			}
			cubeIds.Add(cubeId);
		}

		var crateInfo = new SalvageCrateInfo(_cubeGameObjectData, setIndex, cubeIds);
		CommandBuilder.Build<BuildCrateSlotCubesCommand>()
			.Inject(crateInfo)
			.Execute();
	}
    
    /// <summary>
    /// Builds at most one loading screen; calls while one exists do nothing. Its text is looked up
    /// through the string table.
    /// </summary>
    public void ShowLoadingScreen()
    {
		if (_loadingScreen == null)
		{
	        _loadingScreen = GameObjectFactory.Build(StringResolver.ResolveString(1518576713));
	        _loadingScreen.name = StringResolver.ResolveString(1518534669);
	        _loadingScreen.SetActive(true);

	        _loadingScreen.GetComponent<GenericLoadingScreen>().text = StringTable.Instance.GetString(StringResolver.ResolveString(1518590976));
		}
    }
    
    /// <summary>
    /// Destroys and forgets the loading screen, so the next ShowLoadingScreen builds a new one.
    /// </summary>
    public void HideLoadingScreen()
    {
		if (_loadingScreen != null)
		{
	        GameObject.Destroy(_loadingScreen);
	  		_loadingScreen = null;
		}
    }

    /// <summary>
    /// Sends a request for the crate being opened and, without waiting for its answer, shows the
    /// loading screen and refreshes inventory cube counts. The PlayMaker request is answered only
    /// in the refresh callback, which also hides the loading screen.
    /// </summary>
    public void FlushLastCrateAndInventory(IPlayMakerDataRequest request)
    {
        Utility.Console.Log(StringResolver.ResolveString(1518550381) + _openingCrateGUID.ToString());
        var flush = ServiceRequestFactory.Create<INameRequest, PlayerNameInfo>(new PlayerNameInfo(_openingCrateGUID));
        flush.SetAnswer(new ServiceAnswer<bool>
        (
            delegate(bool success)
            {
                Utility.Console.Log(StringResolver.ResolveString(1518550277));
            },
             ErrorWindow.ShowServiceErrorWindow
        )).Execute();
        
        ShowLoadingScreen();

        InventoryService.RefreshCubeCounts
        (
            delegate()
            {
                request.AssignResults<FlushLastCrateAndInventoryRequestReturn>(new FlushLastCrateAndInventoryRequestReturn());
                request.Execute();

                HideLoadingScreen();
            }
        );
    }

	#endregion
}


/// <summary>
/// Shows a generic error window built once in the constructor. The callback passed with the error
/// data sends a bonus flush.
/// </summary>
internal sealed class ShowGenericErrorCommand : Svelto.Command.ICommand
{
    private GenericErrorData _errorData;
    /// <summary>
    /// Guards the callback so SendBonusFlushCommand is built and executed at most once per command
    /// instance, however often the callback runs.
    /// </summary>
    private bool _bonusFlushSent;

    [Inject] public GameModeProvider GameSession   		{ private get; set; }
    [Inject] public IGuiNavigator UiNavigator    	{ private get; set; }    
    [Inject] public CommandBuilder CommandBuilder 			{ private get; set; }
    [Inject] public GameStateService ErrorState 			{ private get; set; }

    public ShowGenericErrorCommand()
    {
        _errorData = new GenericErrorData(
            StringTable.Instance.GetString(StringResolver.ResolveString(1518504666)),
            StringTable.Instance.GetString(StringResolver.ResolveString(1518504474)),
            StringTable.Instance.GetString(StringResolver.ResolveString(1518579344)),
            delegate
            {
                if (!_bonusFlushSent)
                {
                    var flush = CommandBuilder.Build<SendBonusFlushCommand>();
                    flush.Execute();
                    _bonusFlushSent = true;
                }
            }
        );
    }
    
    /// <summary>
    /// Does nothing once ErrorState reports a game result. Otherwise it logs remotely, blocks
    /// keyboard shortcuts, and shows the window.
    /// </summary>
    public void Execute()
    {
        if (ErrorState.HasGameResult())
        {
            return;
        }

        RemoteLogger.LogErrorCached(StringResolver.ResolveString(1518504954), StringResolver.ResolveString(1518504926), null, null);
        UiNavigator.SetShortCutMode(ShortCutMode.NoKeyboardInputAllowed);

        ErrorWindow.ShowErrorWindow(_errorData, null, true);
    }
}

/// <summary>
/// Forwards a world update request to the router: Inject stores the parameter and Execute applies
/// its changes.
/// </summary>
internal sealed class RouteRequestCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
    private IWorldUpdateRequest _request;

    [Inject] public ICommandRouter Router   { private get; set; }

    public Svelto.Command.ICommand Inject(object parameter)
    {
        // Keeps the parameter only if it is an IWorldUpdateRequest; any other value is stored as
        // null. Execute requires a request to have been injected first.
        _request = parameter as IWorldUpdateRequest;
        return this;
    }

    public void Execute()
    {
        // Passes the request's changes together with whether they form a full update.
        Router.ApplyValueChanges(_request.GetChanges(), _request.IsFullUpdate());
    }
}

/// <summary>
/// Steers toward random points near a transform. A new target is chosen when the retarget interval
/// runs out or when the transform comes within the arrive radius in the horizontal plane.
/// </summary>
internal sealed class WanderTarget
{
    private Transform _transform;
    private float _timeLeft;
    private Vector3 _target;
    private float _retargetInterval = 10f;
    private float _wanderRadius = 50f;
    private float _arriveRadius = 4f;

    public WanderTarget(Transform transform, float retargetInterval, float wanderRadius, float arriveRadius)
    {
        _transform = transform;
        _retargetInterval = retargetInterval;
        _wanderRadius = wanderRadius;
        _arriveRadius = arriveRadius;
        PickNewTarget();
    }

    public Vector3 GetTarget()
    {
        return _target;
    }

    private void SetTarget(Vector3 target)
    {
        _target = target;
    }

    public Vector3 GetDirectionToTarget()
    {
        // Unit vector from the current position to the target, including any height difference.
        return (GetTarget() - _transform.position).normalized;
    }

    /// <summary>
    /// Mirrors the vector to the target across the plane whose normal is the transform's forward
    /// axis. Facing +z with the target 10 units ahead, the new target lies 10 units behind.
    /// </summary>
    public void BounceOffWall()
    {
        var toTarget = GetTarget() - _transform.position;
        var reflected = Vector3.Reflect(toTarget, _transform.forward);
        SetTarget(_transform.position + reflected);
    }

    public void DrawGizmo()
    {
        // Draws the arrive radius around the target as a gizmo sphere.
        Gizmos.DrawSphere(GetTarget(), _arriveRadius);
    }

    public void Tick(float deltaTime)
    {
        var toTarget = GetTarget() - _transform.position;
        // Height is dropped so arrival is judged horizontally. Squared lengths are compared, so an
        // arrive radius of 4 means arrival within 16 squared units.
        toTarget.y = 0f;
        _timeLeft -= deltaTime;
        if (_timeLeft <= 0f || toTarget.sqrMagnitude <= _arriveRadius * _arriveRadius)
        {
            PickNewTarget();
        }
    }

    private void PickNewTarget()
    {
        // Takes a random distance up to the wander radius along z and turns it by a random 3D
        // rotation, so the target can also lie above or below. The retarget timer restarts.
        var offset = new Vector3(0f, 0f, UnityEngine.Random.Range(0f, _wanderRadius));
        var rotation = UnityEngine.Random.rotation;
        offset = rotation * offset;
        SetTarget(_transform.position + offset);
        _timeLeft = _retargetInterval;
    }
}
