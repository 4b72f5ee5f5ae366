/*
 * Coordinates lobby entry. It waits for the machine spawner's all-loaded callback, then notifies
 * the single local-player listener and the ready listeners, asks the service layer for a
 * confirmation and starts the scene transition timer. Cube changes on player machines switch the
 * GUI navigator to all shortcuts. A failed or negative confirmation shows an error window whose
 * action stops the timer and runs a bonus flush command. Framework destruction unregisters both
 * callbacks and resets the listeners to empty delegates.
 */
using System;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LobbyEntryCoordinator : CoordinatorBase, IDependencyInjectable, IWaitForFrameworkDestruction
{
    bool _allMachinesLoaded;
    /// <summary>
    /// Empty delegates let these be invoked without null checks.
    /// </summary>
    Action _onReady = delegate { };
    Action<IEffectsPool> _onLocalPlayerReady = delegate { };

    IGuiNavigator _shortcutInput;
    CubeEventsRegistry _eventBus;
    ITargetRegistry _targetFilter;
    MachineSpawner3 _lifecycle;
    CommandBuilder _objectBuilder;
    IServiceRequestFactory _serviceRequestFactory;
    IEffectsPool _localPlayer;
    GameTimer _sceneTransition;

    [Inject]
    internal IGuiNavigator ShortcutInput
    {
        private get { return _shortcutInput; }
        set { _shortcutInput = value; }
    }

    [Inject]
    internal CubeEventsRegistry EventBus
    {
        private get { return _eventBus; }
        set { _eventBus = value; }
    }

    [Inject]
    internal ITargetRegistry TargetFilter
    {
        private get { return _targetFilter; }
        set { _targetFilter = value; }
    }

    [Inject]
    internal MachineSpawner3 Lifecycle
    {
        private get { return _lifecycle; }
        set { _lifecycle = value; }
    }

    [Inject]
    internal CommandBuilder ObjectBuilder
    {
        private get { return _objectBuilder; }
        set { _objectBuilder = value; }
    }

    [Inject]
    public IServiceRequestFactory ServiceRequestFactory
    {
        private get { return _serviceRequestFactory; }
        set { _serviceRequestFactory = value; }
    }

    [Inject]
    internal IEffectsPool LocalPlayer
    {
        private get { return _localPlayer; }
        set { _localPlayer = value; }
    }

    [Inject]
    internal GameTimer SceneTransition
    {
        private get { return _sceneTransition; }
        set { _sceneTransition = value; }
    }

    public void AddReadyListener(Action listener)
    {
        _onReady += listener;
    }

    public void RemoveReadyListener(Action listener)
    {
        _onReady -= listener;
    }

    public void SetLocalPlayerReadyListener(Action<IEffectsPool> listener)
    {
        // This replaces the listener rather than adding to it, so only one local-player listener
        // is held. It is reset to an empty delegate right after it fires.
        _onLocalPlayerReady = listener;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Lifecycle.AddAllMachinesLoadedCallback(OnAllMachinesLoaded);
        EventBus.AddCubeChangedListener(OnCubeChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Lifecycle.RemoveAllMachinesLoadedCallback(OnAllMachinesLoaded);
        EventBus.RemoveCubeChangedListener(OnCubeChanged);
        _onLocalPlayerReady = delegate { };
        _onReady = delegate { };
    }

    void OnCubeChanged(CubeChangedData data)
    {
        if (TargetFilter.IsMachineOfType(TargetType.Player, data.machineId))
            ShortcutInput.SetShortCutMode(ShortCutMode.AllShortCuts);
    }

    void OnAllMachinesLoaded()
    {
        // Unsubscribes itself first so that one notification drives the ready sequence.
        Lifecycle.RemoveAllMachinesLoadedCallback(OnAllMachinesLoaded);
        _allMachinesLoaded = true;

        // IsReady returns only the loaded flag set just above, so this branch always runs here.
        if (IsReady())
        {
            _onLocalPlayerReady(LocalPlayer);
            _onLocalPlayerReady = delegate { };
            _onReady();
            RequestConfirmation();
        }

        // The scene transition begins whether or not the ready branch ran.
        SceneTransition.Begin();
    }

    bool IsReady()
    {
        return _allMachinesLoaded;
    }

    void RequestConfirmation()
    {
        ConfirmRequest request = ServiceRequestFactory.Create<ConfirmRequest>();
        // A service failure and a false answer both lead to the same error window.
        request.SetAnswer(new ServiceAnswer<bool>(OnConfirmationReceived, behaviour => ShowConfirmationError()));
        request.Execute();
    }

    void OnConfirmationReceived(bool confirmed)
    {
        if (confirmed == false)
            ShowConfirmationError();
    }

    void ShowConfirmationError()
    {
        // Three resolved keys are looked up in the string table, and LeaveLobby is passed along
        // with them to the error data.
        ErrorWindow.ShowErrorWindow(new GenericErrorData(
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518508336)),
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518508334)),
            StringTableBase<StringTable>.Instance.GetString(StringResolver.ResolveString(1518579344)),
            LeaveLobby), null, true);
    }

    void LeaveLobby()
    {
        SceneTransition.Stop();
        SendBonusFlushCommand command = ObjectBuilder.Build<SendBonusFlushCommand>();
        command.Execute();
    }
}
