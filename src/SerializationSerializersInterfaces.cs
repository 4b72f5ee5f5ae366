/*
 * Declares the contracts, plain data structs and reason-code enums that the game's systems share,
 * without holding any state or behaviour of its own. Most interfaces expose state through paired
 * Get and Set methods, and change notification through listener methods, Dispatcher accessors or
 * weak events. Service-request interfaces combine Svelto's IServiceRequest with IAnswerOnComplete
 * of a fixed result type. The only rules the code itself fixes are the generic constraints on the
 * Register and Build methods and the integer values of the enums. Storage, threading and call
 * order are left to each implementer.
 */
using System;
using System.Collections.Generic;
using PlayMaker;
using Rewired;
using UnityEngine;

/// <summary>
/// Every player property is a separate method pair rather than a C# property, so implementers can
/// run side effects on each write. The interface does not make a setter and its getter round-trip.
/// </summary>
internal interface IPlayerView
{
	/// <summary>
	/// The add and remove methods take the same delegate type. A caller that wants to stop
	/// listening must keep the exact delegate it registered and pass that same delegate to
	/// RemovePositionListener.
	/// </summary>
	void AddPositionListener(System.Action<int, int, int> p0);
	void RemovePositionListener(System.Action<int, int, int> p0);
	int GetHealth();
	/// <summary>
	/// The interface has no setter for the maximum, so callers can read it but only the implementer
	/// decides it.
	/// </summary>
	int GetMaxHealth();
	void SetHealth(int p0);
	/// <summary>
	/// The shield is write-only through this contract; no matching getter is declared.
	/// </summary>
	void SetShield(int p0);
	void SetLevel(int p0);
	int GetLevel();
	void SetPosition(global::UnityEngine.Vector3 p0);
	global::UnityEngine.Vector3 GetPosition();
	void SetVelocity(global::UnityEngine.Vector3 p0);
	global::UnityEngine.Vector3 GetVelocity();
	void SetRotation(global::UnityEngine.Quaternion p0);
	global::UnityEngine.Quaternion GetRotation();
	/// <summary>
	/// Show, Hide and SetVisible overlap, and the contract does not say which one IsVisible
	/// reflects if they are mixed.
	/// </summary>
	void Show();
	void Hide();
	void SetVisible(bool p0);
	bool IsVisible();
	void SetInvincible(bool p0);
	bool IsInvincible();
	bool IsDead();
	void SetDead(bool p0);
	bool IsGrounded();
	void SetGrounded(bool p0);
	float GetSpeed();
	void SetSpeed(float p0);
	bool IsMoving();
	void SetMoving(bool p0);
	float GetRadius();
	void SetRadius(float p0);
	float GetScale();
	void SetScale(float p0);
	void SetDamage(float p0);
	float GetDamage();
	void SetMass(float p0);
	float GetMass();
	float GetArmor();
	void SetArmor(float p0);
}
/// <summary>
/// The constraint means Create can only produce IResponseListener types, so every product also
/// offers the Register overloads and IMessageListener.
/// </summary>
internal interface IFactory<T0> where T0 : IResponseListener
{
	T0 Create();
}
/// <summary>
/// The minimum and maximum are set independently. Nothing in the contract keeps minimum at or below
/// maximum, so callers that need an ordered range must check it themselves.
/// </summary>
internal interface IRangeValues
{
	float GetMinimum();
	void SetMinimum(float p0);
	float GetMaximum();
	void SetMaximum(float p0);
}

/// <summary>
/// It extends both IInputComponent and the legacy Svelto IComponent, so one object can be routed as
/// input and registered as an entity component.
/// </summary>
internal interface IToggleInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void SetToggled(bool p0);
}
internal interface SpawnPointPoolBase
{
	/// <summary>
	/// The pool receives a whole array per int argument, and GetSpawnPoint reads back one element
	/// by int.
	/// </summary>
	void SetSpawnPoints(int p0, SpawningPoint[] p1);
	SpawningPoint GetSpawnPoint(int p0);
}
/// <summary>
/// This is a value type holding reference-type fields. Assigning a TargetInfo copies only the
/// references, so two copies share the same Candidates and Allies lists and the same Rigidbody and
/// Transform.
/// </summary>
internal struct TargetInfo
{
	public global::System.Boolean IsLocked;
	public global::System.Int32 Level;
	public global::System.Int32 Score;
	public global::System.Int32 Index;
	public global::TargetType Kind;
	public global::Svelto.DataStructures.FasterList<InventoryItem> Candidates;
	public global::Svelto.DataStructures.FasterList<InventoryItem> Allies;
	public global::System.Boolean IsAlive;
	public global::BadgeEventSource Owner;
	public global::ColliderPool Weapon;
	public global::SphereTriggerController Movement;
	public global::UnityEngine.Rigidbody Body;
	public global::UnityEngine.Transform Anchor;
}
/// <summary>
/// The Register overloads pick the listener kind through a type argument, and the constraint ties
/// it to the callback shape.
/// </summary>
internal interface IResponseListener : IMessageListener
{
	/// <summary>
	/// A parameterless Action pairs only with an ICompletionNotifier type. The returned TListener
	/// is the handle the caller keeps.
	/// </summary>
	TListener Register<TListener>(global::System.Action p0) where TListener : global::ICompletionNotifier;
	/// <summary>
	/// The two data type arguments must match both the Action's parameters and the ICallbackSource
	/// arguments. For example, Register&lt;X, int, string&gt; requires X to implement
	/// ICallbackSource&lt;int, string&gt;.
	/// </summary>
	TListener Register<TListener, TData1, TData2>(global::System.Action<TData1, TData2> p0) where TListener : global::ICallbackSource<TData1, TData2>;
}
/// <summary>
/// Both fields are references, so copying a MaterialSlot shares the Transform and Material rather
/// than cloning them.
/// </summary>
internal struct MaterialSlot
{
	public global::UnityEngine.Transform Target;
	public global::UnityEngine.Material Material;
}
internal interface IActionInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void Trigger();
}
/// <summary>
/// Drives a PlayMakerFSM. Booleans are set by variable name, and events are sent together with an
/// ActionTrigger.
/// </summary>
internal interface IDamageModel
{
	void SetFsmBool(global::System.String p0, bool p1);
	/// <summary>
	/// ActionTrigger has only ButtonClick = 0 and Command = 1. Any other int cast to it still
	/// compiles, so implementers switching on it need a default branch.
	/// </summary>
	void SendEvent(global::ActionTrigger p0, global::System.String p1);
	/// <summary>
	/// Both Configure and Release receive the FSM instance itself, so an implementer can key
	/// per-FSM setup and teardown on it.
	/// </summary>
	void Configure(PlayMakerFSM p0, PlayMaker.PlayMakerFSMConfig p1);
	void Release(PlayMakerFSM p0);
}
internal struct RequestResult
{
	public global::System.Boolean Successful;
	public global::System.String Error;
	/// <summary>
	/// Data is an IList reference, so a copied RequestResult shares the same list with the
	/// original.
	/// </summary>
	public global::System.Collections.Generic.IList<string> Data;
}
/// <summary>
/// This is a paired start and end notification. Implementers should expect the two calls as a pair
/// for each alignment run.
/// </summary>
internal interface IAlignmentRectifierListener : Svelto.ES.Legacy.IComponent
{
	void AlignmentRectifierStarted();
	void AlignmentRectifierEnded();
}
#pragma warning disable 0618
/// <summary>
/// The change accessors return Dispatcher objects typed with INodeOwner as the sender, so
/// subscribers learn which owner changed. Each payload is an int.
/// </summary>
internal interface INodeOwner
{
	bool IsEnabled();
	void SetEnabled(bool p0);
	global::Dispatcher<INodeOwner, int> OnEnabledChanged();
	global::Dispatcher<INodeOwner, int> OnLevelChanged();
}
#pragma warning restore 0618
/// <summary>
/// Nodes link to other nodes only through GetParent and GetNext, so callers can walk up the tree or
/// along a chain without knowing the implementing type.
/// </summary>
internal interface CubeTreeNode
{
	global::UnityEngine.Bounds GetBounds();
	/// <summary>
	/// It returns a List rather than a read-only view, so the contract does not stop callers from
	/// changing the tiles they are given.
	/// </summary>
	System.Collections.Generic.List<global::MathUtility> GetTiles();
	global::System.Double GetWeight();
	global::System.Boolean IsOpen();
	void SetOpen(global::System.Boolean p0);
	global::System.Boolean IsLocked();
	global::System.Boolean IsRevealed();
	global::CubeTreeNode GetParent();
	float GetDistance();
	global::CubeTile GetRoom();
	void SetRoom(global::CubeTile p0);
	global::CubeTreeNode GetNext();
	/// <summary>
	/// Reset is declared with no arguments, so whatever it restores is chosen entirely by the
	/// implementer.
	/// </summary>
	void Reset();
}

#pragma warning disable 0618
/// <summary>
/// Mute and volume each have a getter, a setter and a Dispatcher. Listeners subscribe through the
/// objects returned by OnMuteChanged and OnVolumeChanged.
/// </summary>
internal interface IVolumeControl2
{
	global::System.Boolean IsMuted();
	void SetMuted(global::System.Boolean p0);
	global::System.Single GetVolume();
	void SetVolume(global::System.Single p0);
	global::Dispatcher<IVolumeControl2, bool> OnMuteChanged();
	global::Dispatcher<IVolumeControl2, int> OnVolumeChanged();
}
#pragma warning restore 0618

#pragma warning disable 0618
internal interface ILoginFlow
{
	/// <summary>
	/// The callbacks are plain Actions, so a failure handler receives no exception or reason.
	/// IsLoggedIn is the only state a caller can query.
	/// </summary>
	void OnLoginSucceeded(global::System.Action p0);
	void OnLoginFailed(global::System.Action p0);
	void Login(global::System.String p0);
	void Logout();
	global::System.Boolean IsLoggedIn();
}
#pragma warning restore 0618
internal interface PingHoldInput : Svelto.ES.Legacy.IComponent
{
	System.Int32 GetMinLevel();
	global::System.Int32 GetMaxLevel();
	global::System.Int32 GetCurrentLevel();
	global::System.Single GetFadeInSpeed();
	global::System.Single GetFadeOutSpeed();
	global::System.Single GetElapsed();
	global::System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetFadeTimers();
	global::System.Collections.Generic.Dictionary<UnityEngine.GameObject, int> GetHitCounts();
	global::System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetDelayTimers();
	global::System.Collections.Generic.Dictionary<UnityEngine.GameObject, float> GetExpiryTimes();
	void SetMinLevel(global::System.Int32 p0);
	void SetCurrentLevel(global::System.Int32 p0);
	void SetFadeInSpeed(global::System.Single p0);
	void SetFadeOutSpeed(global::System.Single p0);
	void SetElapsed(global::System.Single p0);
	void RemoveFadeTimer(UnityEngine.GameObject p0);
	void RemoveHitCount(UnityEngine.GameObject p0);
	void RemoveDelayTimer(UnityEngine.GameObject p0);
	void RemoveExpiryTime(UnityEngine.GameObject p0);
	void AddFadeTimer(UnityEngine.GameObject p0, float p1);
	void AddHitCount(UnityEngine.GameObject p0, int p1);
	void AddDelayTimer(UnityEngine.GameObject p0, float p1);
	void AddExpiryTime(UnityEngine.GameObject p0, float p1);
}
/// <summary>
/// Size and Checksum are unsigned 32-bit values, so each ranges from 0 to 4294967295 and cannot be
/// negative.
/// </summary>
internal struct PackageHeader
{
	internal global::System.String Name;
	internal global::System.UInt32 Size;
	internal global::System.UInt32 Checksum;
}
/// <summary>
/// It inherits Svelto's node-engine interfaces, so the engine root can hand it nodes like any other
/// engine. RefreshCategory adds a per-category update on top.
/// </summary>
internal interface IInventoryEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.ES.IEngine, Svelto.ES.INodesEngine
{
	void RefreshCategory(global::ItemCategory p0);
}
#pragma warning disable 0618
internal interface TargetBehaviour
{
	void AddStatusListener(global::System.Action<int, bool> p0);
	void RemoveStatusListener(global::System.Action<int, bool> p0);
}
#pragma warning restore 0618
internal interface IPauseInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void TogglePause();
}
#pragma warning disable 0618
internal interface CommandDispatcher
{
	/// <summary>
	/// Applies a buff across a whole FasterList of items in one call, with a single int argument
	/// shared by all of them.
	/// </summary>
	void RegisterTeams(global::Svelto.DataStructures.FasterList<InventoryItem> p0, global::System.Int32 p1);
	void ApplyBuffs(int p0, PlayerBuffsData p1);
	void ChangeBuff(global::BuffChangeData p0);
	global::System.Single GetDamageMultiplier(int p0);
	global::System.Single GetHealthMultiplier(int p0);
}
#pragma warning restore 0618
internal interface IBodyProvider
{
	global::UnityEngine.Rigidbody GetBody();
	void SetBody(global::UnityEngine.Rigidbody p0);
}
/// <summary>
/// The values run from 0 through 9 with no gaps. C# still allows any int to be cast to the enum, so
/// an integer received from outside needs a range check, 0 &lt;= n &lt;= 9, or Enum.IsDefined
/// before it is used.
/// </summary>
internal enum DisconnectReason
{
	STR_REASON_CODE_TIME_OUT = 0,
	STR_REASON_CODE_DATA_CORRUPTED = 1,
	STR_REASON_CODE_MESSAGE_NOT_CORRECTLY_SETUP = 2,
	STR_REASON_CODE_SERVER_DID_NOT_REPLY_CORRECTLY = 3,
	STR_REASON_CODE_IMPOSSIBLE_TO_SEND_MESSAGE = 4,
	STR_REASON_CODE_SERVER_WAS_UNABLE_TO_REPLY = 5,
	STR_REASON_CODE_CLIENT_HAS_BEEN_DISCONNECTED = 6,
	STR_REASON_CODE_SUCCESS_FUNCTION_FAILED = 7,
	STR_REASON_CODE_SERVER_ERROR = 8,
	STR_REASON_CODE_IMPOSSIBLE_TO_CONNECT_TO_THE_SERVER = 9
}

#pragma warning disable 0618
internal interface IMenuInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void Confirm();
}
#pragma warning restore 0618
internal interface ColliderShape
{
	global::UnityEngine.Vector3 Extents();
	global::UnityEngine.Vector3 Center();
}

/// <summary>
/// Cube-grid access is offered in two address forms, GridPosition and Byte3, through matching
/// overloads. Listeners for cubes being added and removed receive the Byte3 cell and the
/// PlacedObject.
/// </summary>
internal interface BadgeEventSource
{
	void AddCubeAddedListener(global::System.Action<global::Byte3, global::PlacedObject> p0);
	void RemoveCubeAddedListener(global::System.Action<global::Byte3, global::PlacedObject> p0);
	void AddCubeRemovedListener(global::System.Action<global::Byte3, global::PlacedObject> p0);
	void RemoveCubeRemovedListener(global::System.Action<global::Byte3, global::PlacedObject> p0);
	global::UnityEngine.GameObject GetCubeObject(global::GridPosition p0);
	global::UnityEngine.GameObject GetCubeObject(global::Byte3 p0);
	global::PlacedObject GetCube(global::GridPosition p0);
	global::PlacedObject GetCube(global::Byte3 p0);
	void SetCubeOwner(global::Byte3 p0, global::InventoryItem p1, global::UnityEngine.GameObject p2);
	void ClearCubeOwner(global::Byte3 p0, global::InventoryItem p1, global::UnityEngine.GameObject p2);
	global::System.Boolean IsCubeFilled(global::GridPosition p0);
	global::System.Boolean IsCubeFilled(global::Byte3 p0);
	/// <summary>
	/// IsCubeEmpty is declared separately from IsCubeFilled. The contract does not require one to
	/// be the negation of the other.
	/// </summary>
	global::System.Boolean IsCubeEmpty(global::GridPosition p0);
	global::System.Boolean IsCubeEmpty(global::Byte3 p0);
	global::GridPosition GetCubeFromHit(global::UnityEngine.RaycastHit p0, global::System.Int32 p1);
	/// <summary>
	/// The world size takes three byte arguments, so each axis lies between 0 and 255. GetWorldSize
	/// hands the size back as a Byte3.
	/// </summary>
	void SetWorldSize(byte p0, byte p1, byte p2);
	global::Byte3 GetWorldSize();
	/// <summary>
	/// The players come back in a HashSet, so adding the same InventoryItem twice leaves a single
	/// entry.
	/// </summary>
	global::System.Collections.Generic.HashSet<InventoryItem> GetPlayers();
	global::System.Collections.Generic.HashSet<InventoryItem> GetActivePlayers();
	void AddPlayer(global::InventoryItem p0);
	void RemovePlayer(global::InventoryItem p0);
	global::System.Int32 GetCubeCount();
	System.Collections.Generic.List<global::UnityEngine.GameObject> GetCubeObjects(global::Byte3 p0, global::System.Boolean p1, global::System.Boolean p2);
	MachineModel GetMachineModel();
	void RemoveCube(global::Byte3 p0);
	void PlaceCube(global::Byte3 p0, global::InventoryItem p1, global::UnityEngine.GameObject p2);
	global::Byte3 GetLastCube();
	/// <summary>
	/// The bounds arrive through the callback, not as a return value. If the implementation is an
	/// iterator, none of its work runs until the returned enumerator is stepped, for example as a
	/// Unity coroutine.
	/// </summary>
	System.Collections.IEnumerator CalculateBoundsAsync(System.Action<UnityEngine.Bounds> p0);
	UnityEngine.Vector3 GetMachinePosition(global::MachineModel p0);
}
/// <summary>
/// Every catalog lookup is keyed by CubeTypeID. Price is an Int64, while stock is an Int32.
/// </summary>
internal interface IMissionService
{
	ICubeType GetCubeType(global::CubeTypeID p0);
	global::System.Int64 GetCubePrice(global::CubeTypeID p0);
	global::Loot.CubeRarity GetCubeRarity(global::CubeTypeID p0);
	global::System.Int32 GetCubeStock(global::CubeTypeID p0);
	global::System.Boolean IsCatalogLoaded();
}
internal interface IWeaponStatusComponent
{
	global::UnityEngine.GameObject GetPrefab();
	global::UnityEngine.GameObject GetAlternatePrefab();
}
#pragma warning disable 0618
/// <summary>
/// Count changes carry an int payload, and category changes carry the ItemCategory.
/// </summary>
internal interface ItemSource
{
	global::Dispatcher<ItemSource, int> OnCountChanged();
	global::Dispatcher<ItemSource, global::ItemCategory> OnCategoryChanged();
}
#pragma warning restore 0618
/// <summary>
/// The answer type is fixed to IProfileResult through IAnswerOnComplete, so completion handlers
/// receive that type.
/// </summary>
internal interface IFetchProfileRequest : global::Svelto.ServiceLayer.IAnswerOnComplete<IProfileResult>, global::Svelto.ServiceLayer.IServiceRequest
{
	void Execute2();
}
internal interface IHoverBladeOwner
{
	void LevelUp(OverclockerLevelData p0);
}

internal interface PropToggleBase
{
	global::System.Boolean IsActive();
	global::ScreenOpenResult Activate();
	global::System.Boolean Deactivate();
	void SetMothershipActive(global::System.Boolean p0);
	void SetActivator(Mothership.MothershipPropActivator p0);
}
/// <summary>
/// A screen reports which GuiScreens value it represents, along with its top-bar style and shortcut
/// mode. A GuiControllerBase receives these screens as an array and looks them up by that value.
/// </summary>
internal interface GuiScreenBase : Svelto.ES.Legacy.IComponent
{
	global::GuiScreens GetScreenType();
	global::TopBarStyle GetTopBarStyle();
	global::ShortCutMode GetShortCutMode();
	global::System.Boolean HasBackground();
	global::System.Boolean RequiresCursorUnlock();
	global::ScreenOpenResult GetOpenResult();
	/// <summary>
	/// Hide returns a bool, so a screen can report an outcome of the hide request to the
	/// controller.
	/// </summary>
	bool Hide();
	void EnableBackground(bool p0);
	bool IsActive();
}
#pragma warning disable 0618
internal interface MachineState
{
	global::System.Boolean IsBlocking();
	void SetBlocking(global::System.Boolean p0);
	/// <summary>
	/// There are two Dispatchers, one for any change to blocking and one for becoming unblocked,
	/// both sending the MachineState itself.
	/// </summary>
	global::Dispatcher<MachineState, int> OnBlockingChanged();
	global::Dispatcher<MachineState, int> OnUnblocked();
	global::System.Boolean IsVisible();
	void SetVisible(global::System.Boolean p0);
	global::Dispatcher<MachineState, int> VisibilityChanged();
	global::Dispatcher<MachineState, int> StateChanged();
	global::System.Boolean IsNotDestroyed();
	global::System.Boolean CanBeHealed();
	global::System.Boolean IsLocallyOwned();
	global::System.Boolean IsDestroyed();
}
#pragma warning restore 0618

internal interface IMenuCallbacks : Svelto.ES.Legacy.IComponent
{
	/// <summary>
	/// Each event is registered by passing an Action, not through a C# event, so unsubscribing is
	/// up to the implementer.
	/// </summary>
	void OnBackPressed(System.Action p0);
	void OnHomePressed(System.Action p0);
	void OnOpened(System.Action p0);
	void OnClosed(System.Action p0);
	void Open();
	void Close();
	void SetInteractable(global::System.Boolean p0);
}
internal interface ComponentBase : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void HandleEditingInput(InputEditingData p0);
}
internal struct KeyValueText
{
	public global::System.String Key;
	public global::System.String Text;
}
/// <summary>
/// The property types match the InjectMultiplayerAvatars parameters: a Texture2D atlas plus a
/// string-keyed map of Unity Rects into it.
/// </summary>
internal interface AvatarInjectorService
{
	Texture2D AvatarAtlas { get; }
	Dictionary<string, Rect> AvatarAtlasRects { get; }
	void AddView(LobbyPlayerListView p0);
	void RemoveView(LobbyPlayerListView p0);
	void InjectMultiplayerAvatars(Texture2D p0, Dictionary<string, Rect> p1);
}
#pragma warning disable 0618
internal interface ShieldComponent
{
	global::System.Boolean isEnemy { get; }
	void EnableShield(bool p0);
}
#pragma warning restore 0618
/// <summary>
/// OnSwitch is a C# event. A subscriber stays referenced by the component until it unsubscribes
/// with -=.
/// </summary>
internal interface IModeSwitchComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	event global::System.Action<global::BSMode> OnSwitch;
	void SwitchMode(global::BSMode p0);
}
#pragma warning disable 0618
internal interface CommandRouterBase
{
	void AddObserver(global::IMessageListener p0);
	/// <summary>
	/// HasObservers lets a router skip work when no IMessageListener is registered.
	/// </summary>
	global::System.Boolean HasObservers();
	void RemoveObserver(global::IMessageListener p0);
}
/// <summary>
/// This is the controller side of the screen system: it shows and toggles screens by GuiScreens
/// value and raises ScreenChanged when the current screen changes.
/// </summary>
internal interface GuiControllerBase
{
	event global::System.Action ScreenChanged;
	global::GuiScreens GetCurrentScreen();
	global::ShortCutMode GetShortCutMode();
	void ShowScreen(global::GuiScreens p0);
	void ToggleScreen(global::GuiScreens p0);
	void SetShortCutMode(global::ShortCutMode p0);
	global::System.Boolean IsAtBaseScreen();
}
#pragma warning restore 0618

internal interface ComponentBase2 : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void HandleCharacterInput(InputCharacterData p0);
}
/// <summary>
/// Completion delivers an IList of Friend, and that list is a mutable reference.
/// </summary>
internal interface FriendsListRequest : global::Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.IList<global::Friend>>, global::Svelto.ServiceLayer.IServiceRequest
{
	void ForceRefresh();
}
/// <summary>
/// GetData returns an object, so callers must cast it. IsValid lets them check before reading.
/// </summary>
internal interface IStateEnumerator
{
	global::System.Boolean IsValid();
	System.Object GetData();
	void Clear();
}

internal interface NetworkEventDispatcher2
{
	/// <summary>
	/// Dispatch and DispatchAsync pair a payload of any type with a Svelto ICommand. Broadcast
	/// sends only the payload, optionally with extra object arguments.
	/// </summary>
	void Dispatch<T>(T p0, global::Svelto.Command.ICommand p1);
	void DispatchAsync<T>(T p0, global::Svelto.Command.ICommand p1);
	void Broadcast<T>(T p0);
	void Broadcast<T>(T p0, System.Object[] p1);
}
internal interface IStateEnumerable
{
	global::IStateEnumerator GetPayload();
}
/// <summary>
/// The values run contiguously from 0 to 13. As with DisconnectReason, an integer from outside the
/// client must be range-checked before it is cast.
/// </summary>
internal enum AntiCheatErrorCode
{
	STR_ERR_HAX_SPEED = 0,
	STR_ERR_HAX_EXCEPTION = 1,
	STR_ERR_HAX_TELEPORT = 2,
	STR_ERR_HAX_EAC_BANNED = 3,
	STR_ERR_HAX_EAC_AUTHENTICATIONFAILED = 4,
	STR_ERR_HAX_EAC_NOTCONNECTED = 5,
	STR_ERR_HAX_EAC_VIOLATION = 6,
	STR_ERR_HAX_AFK = 7,
	STR_ERR_HAX_FIRERANGE = 8,
	STR_ERR_HAX_FIREDAMAGE = 9,
	STR_ERR_HAX_FIRERATE = 10,
	STR_ERR_HAX_FIREPOSITION = 11,
	STR_ERR_INCORRECT_GAME_GUID = 12,
	STR_ERR_CUSTOM_STRING = 13
}

#pragma warning disable 0618
internal interface IGameplayInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void Activate();
}
#pragma warning restore 0618

/// <summary>
/// The chat connection's asynchronous operations report failure through an Action&lt;Exception&gt;
/// parameter instead of throwing. Messages and connection changes are exposed as FastSmartWeakEvent
/// instances.
/// </summary>
internal interface ConnectionConfig
{
	SmartWeakEvent.FastSmartWeakEvent<global::System.EventHandler> OnMessageReceived();
	SmartWeakEvent.FastSmartWeakEvent<global::System.EventHandler> OnConnectionChanged();
	void Connect(global::System.String p0, global::System.Action<global::System.Exception> p1);
	void JoinChannel(global::ChatChannels.ChannelType p0, global::System.String p1, global::System.Action<global::System.Exception> p2, global::System.Int32 p3);
	/// <summary>
	/// Besides the failure callback, SendMessage takes two WeakAction callbacks, typed with
	/// NamedToggle and ChatReasonCode.
	/// </summary>
	void SendMessage(global::ChatChannels.ChannelType p0, global::System.String p1, global::NamedToggle p2, global::WeakAction<NamedToggle> p3, global::WeakAction<global::ChatReasonCode> p4, global::System.Action<global::System.Exception> p5);
	void SendPrivateMessage(global::System.String p0, global::System.String p1, global::System.String p2, global::System.Action<global::System.Exception> p3);
	void Disconnect(global::System.Action<global::System.Exception> p0);
	void LeaveChannel(global::System.String p0, global::System.Action<global::System.Exception> p1);
	void Subscribe(global::System.String p0, global::ChatModule p1);
	void Unsubscribe(global::System.String p0);
	/// <summary>
	/// The ModerationAction argument is limited to Warning, Mute, Suspension or Note, with values 0
	/// to 3.
	/// </summary>
	void SendModerationAction(global::ModerationAction p0, global::System.String p1, global::System.Action<global::System.Exception> p2, global::System.String p3, global::System.Boolean p4, global::System.Int32 p5);
	global::System.Boolean IsConnected();
	global::System.Boolean IsSubscribed();
	void SetDisconnectHandler(global::System.EventHandler p0);
}
internal interface CommandBuilder
{
	/// <summary>
	/// The new() constraint means TCommand must have a public parameterless constructor, so Build
	/// can create it without arguments.
	/// </summary>
	TCommand Build<TCommand>() where TCommand : global::Svelto.Command.ICommand, new();
}

internal interface AimPointSink
{
	void SetSnapshot(RigidbodySnapshot p0);
}
internal interface IInputMapper
{
	void Initialize();
	void Load();
	global::System.Boolean IsLoaded();
	void Save();
	void ResetMappings();
	/// <summary>
	/// The mapping is described with Rewired types: a controller type, a ControllerMap and the
	/// ActionElementMap inside it, for an int action id.
	/// </summary>
	void MapAction(global::System.Int32 p0, Rewired.ControllerType p1, Rewired.ControllerMap p2, Rewired.ActionElementMap p3);
}
internal interface BuffChangeData
{
	void ApplyBuff(PlayerBuffsData p0);
	int GetBuffCount();
}
/// <summary>
/// All four hooks pass a single Int64 to their Action.
/// </summary>
internal interface EarningsClaimService
{
	void AddLoadListener(global::System.Action<global::System.Int64> p0);
	void RemoveLoadListener(global::System.Action<global::System.Int64> p0);
	void LoadWithoutCache(global::System.Action<global::System.Int64> p0);
	void Load(global::System.Action<global::System.Int64> p0 = null);
}
/// <summary>
/// Ping, Retries and Timeout are unsigned, so none of them can be negative.
/// </summary>
internal struct LevelUpData2
{
	public global::System.Boolean IsConnected;
	public global::System.UInt32 Ping;
	public global::System.UInt32 Retries;
	public global::System.UInt32 Timeout;
}
internal interface ITransformProvider
{
	global::UnityEngine.Transform GetTransform();
}
internal interface FrameworkScheduler
{
	void AddDatabaseClosedListener(System.Action p0);
	void RemoveDatabaseClosedListener(System.Action p0);
	void OnPaused(System.Action p0);
	void OnResumed(System.Action p0);
	global::System.IntPtr GetNativeHandle();
	global::System.UInt32 GetScreenWidth();
	global::System.UInt32 GetScreenHeight();
	global::System.UInt32 GetDpi();
	global::System.UInt32 GetMemoryMb();
	global::System.UInt32 GetCoreCount();
	global::System.String[] GetDeviceTags();
	/// <summary>
	/// The machines arrive through the callback as a Svelto ReadOnlyDictionary keyed by string, so
	/// the receiver cannot add or remove entries through it.
	/// </summary>
	void LoadMachines(global::System.Action<global::Svelto.DataStructures.ReadOnlyDictionary<string, MachineData>> p0);
}

/// <summary>
/// A class that implements both this and IMenuInputComponent can satisfy both Confirm methods with
/// one public method of that signature.
/// </summary>
internal interface IConfirmInputComponent : IInputComponent, Svelto.ES.Legacy.IComponent
{
	void Confirm();
}
/// <summary>
/// Wraps one Photon exchange. CreateRequest builds the outgoing OperationRequest, and
/// HandleResponse, HandleError or HandleResult receive what comes back.
/// </summary>
internal interface IPhotonOperation
{
	global::System.Boolean IsConnected();
	void HandleResponse(global::ExitGames.Client.Photon.OperationResponse p0);
	global::ExitGames.Client.Photon.OperationRequest CreateRequest();
	void HandleError(global::System.Exception p0);
	void HandleResult(global::System.Boolean p0, global::System.Exception p1);
}
internal interface RechargeTimer
{
	global::System.Single GetValue();
	void SetValue(global::System.Single p0);
}
/// <summary>
/// Per-player notifications are keyed by an int. Score and ping changes carry a uint alongside it.
/// </summary>
internal interface NetworkSpawnTarget
{
	void OnJoined(global::System.Action<global::System.Int32> p0);
	void OnLeft(global::System.Action<global::System.Int32> p0);
	void OnScoreChanged(global::System.Action<int, uint> p0);
	void OnPingChanged(global::System.Action<int, uint> p0);
	void OnDied(System.Action<int> p0);
	void OnRespawned(global::System.Action<global::System.Int32> p0);
	void Kick(global::System.Int32 p0);
	void SetScore(global::System.Int32 p0, global::System.UInt32 p1);
	void Respawn(global::System.Int32 p0);
}
internal interface IRawPacketReceiver
{
	void OnPacketReceived(byte[] p0);
}
internal interface CameraController
{
	global::System.Boolean IsJumping();
	void SetJumping(global::System.Boolean p0);
	global::System.Boolean IsCrouching();
	void SetCrouching(global::System.Boolean p0);
	global::System.Boolean IsSprinting();
	void SetSprinting(global::System.Boolean p0);
	global::System.Single GetTurnSpeed();
	void SetTurnSpeed(global::System.Single p0);
	UnityEngine.Vector3 GetMoveDirection();
	void SetMoveDirection(global::UnityEngine.Vector3 p0);
	void SetCameraControlEnabled(global::System.Boolean p0);
	void ActivateCloakField(global::System.Boolean p0);
	global::System.Boolean IsCloakActive();
	void SetCloakDuration(global::System.Single p0);
	global::UnityEngine.Vector3 GetCloakPosition();
	void SetCloakPosition(global::UnityEngine.Vector3 p0);
}
/// <summary>
/// Besides answering with a List of LootCrate, this request takes LootCrateRequestData and is
/// itself a Svelto task, so a task runner can schedule it.
/// </summary>
internal interface CrateListRequest : global::Svelto.ServiceLayer.IAnswerOnComplete<System.Collections.Generic.List<global::Loot.LootCrate>>, global::Svelto.ServiceLayer.IServiceRequest<LootCrateRequestData>, global::Svelto.ServiceLayer.IServiceRequest, global::Svelto.Tasks.IAbstractTask, global::Svelto.Tasks.ITask
{
	void EnableFallback();
}
internal interface IPlayerFlags
{
	global::System.Boolean IsReady();
	global::System.Boolean IsReviving();
	global::System.Boolean IsInvulnerable();
	global::System.Boolean IsHidden();
	global::System.Boolean IsSilenced();
	global::System.Boolean IsBlocked();
	global::GridPosition GetCellPosition();
	global::System.Boolean IsSpawned();
	void SetReady(global::System.Boolean p0);
	global::System.Boolean IsHitting();
	void SetHitting(global::System.Boolean p0);
	global::System.Boolean IsFalling();
	global::System.Boolean IsSwimming();
	/// <summary>
	/// It sets three booleans in one call. Their mapping to the getters is not fixed by the
	/// contract.
	/// </summary>
	void SetStates(global::System.Boolean p0, global::System.Boolean p1, global::System.Boolean p2);
}
internal struct FriendResultData
{
	public global::System.String Name;
	public global::FriendSlots.SlotResult Value;
}
internal interface IRadiusSource
{
	float GetRadiusMultiplier();
}
internal interface IEventHandler<T0> : IEventReceiver
{
	void OnResponse(System.Action<T0> p0);
}
#pragma warning disable 0618
internal interface WeaponSlotInfo
{
	global::Dispatcher<WeaponSlotInfo, WeaponFireData2> OnItemAdded();
	global::Dispatcher<WeaponSlotInfo, global::ItemCategory> OnCategoryOpened();
	global::Dispatcher<WeaponSlotInfo, global::ItemCategory> OnCategorySelected();
	global::Dispatcher<WeaponSlotInfo, global::ItemCategory> OnCategoryClosed();
}
#pragma warning restore 0618
internal interface IWeaponAmmoComponent
{
	global::UnityEngine.Material GetOwnMaterial();
	global::UnityEngine.Material GetOtherMaterial();
}

/// <summary>
/// In every overload the Handler type appears only in the return type and the constraint. C# cannot
/// infer it, so callers must write out all type arguments, for example Register&lt;H,
/// int&gt;(action).
/// </summary>
internal interface IRegistrationInstaller
{
	Handler Register<Handler, CallBackArg>(global::System.Action<CallBackArg> p0) where Handler : global::IEventHandler<CallBackArg>;
	/// <summary>
	/// This overload adds an Action&lt;Exception&gt; that is passed alongside the success callback.
	/// </summary>
	Handler Register<Handler, CallBackArg>(global::System.Action<CallBackArg> p0, global::System.Action<global::System.Exception> p1) where Handler : global::IEventHandler<CallBackArg>;
	Handler Register<Handler, CallBackArg1, CallbackArg2>(global::System.Action<CallBackArg1, CallbackArg2> p0) where Handler : global::ICallbackSource<CallBackArg1, CallbackArg2>;
	Handler Register<Handler>(global::System.Action p0) where Handler : global::ICompletionNotifier;
}
internal interface ISliderValue
{
	float GetValue();
	void SetValue(float p0);
}
internal interface PingPrefabProvider : Svelto.ES.Legacy.IComponent
{
	global::UnityEngine.GameObject GetPingPrefabOfType(global::Simulation.PingType p0);
	global::UnityEngine.GameObject GetPingParent();
}
/// <summary>
/// Side is a plain int, so its valid range is not enforced by the type.
/// </summary>
internal partial struct RayHitInfo
{
	public global::System.Int32 Index;
	public global::Byte3 Cell;
	public global::System.Int32 Side;
	public global::System.Boolean IsLocked;
}
/// <summary>
/// It extends GuiControllerBase with the registration of the screens, which it then resolves by
/// GuiScreens value in GetScreenController.
/// </summary>
internal interface GameStateStore : GuiControllerBase
{
	event global::System.Action<global::GuiScreens> ScreenRequestRejected;
	GuiScreenBase GetScreenController(global::GuiScreens p0);
	void RegisterScreens(GuiScreenBase[] p0);
	global::System.Boolean IsBaseScreenBuildMode();
	void ShowCurrentScreen();
}
internal enum ModerationAction
{
	Warning = 0,
	Mute = 1,
	Suspension = 2,
	Note = 3
}
/// <summary>
/// These are three phase hooks. The contract does not say who calls them or in what order.
/// </summary>
internal interface IPhaseComponent : Svelto.ES.Legacy.IComponent
{
	void EnterPhase();
	void UpdatePhase();
	void ExitPhase();
}
internal interface IFlagSetter
{
	void SetFlag(global::System.Boolean p0);
}
internal interface BlockableMessage
{
	global::System.String GetName();
}
/// <summary>
/// Each flag is an independent bool. Nothing in the struct keeps doStart, doStop and isValidHit
/// mutually exclusive.
/// </summary>
internal struct BeamState
{
	public global::System.Boolean doStart;
	public global::System.Boolean doStop;
	public global::System.Boolean isValidHit;
	public global::System.Boolean isMiss;
	public global::System.Boolean isEnemyShot;
	public global::System.Boolean isSelfShot;
	public global::TargetType targetType;
}
internal enum ActionTrigger
{
	ButtonClick = 0,
	Command = 1
}
internal interface IVisibilityToggle
{
	void SetVisible(global::System.Boolean p0);
	global::System.Boolean IsVisible();
}
