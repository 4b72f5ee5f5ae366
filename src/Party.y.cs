/*
 * Presenter for the robot shop screen and its model preview. Once dependencies are injected it
 * subscribes to Navigator and TimerService events and requests the color palette and the player's
 * equipment, keeping any palette failure until OnFrameworkInitialized can log and show it. A load
 * message switches the view, prop and camera to the model preview and, when the robot data array
 * differs from the one shown, recycles the current cube objects and runs a MachineLoadEnumerator
 * through TaskRunner. HideRoboShop and a new load both go through cleanupMachineMesh, which
 * returns pooled cube objects and resets the loaded data. Navigator listeners are removed when the
 * framework is destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.DataStructures;
using Svelto.Tasks;
using Mothership;

internal sealed partial class RoboShopPresenter : IUiRouter,
                                                  IDependencyInjectable,
                                                  IWaitForFrameworkDestruction,
                                                  IWaitForFrameworkInitialization
{
    /// <summary>
    /// Set true by the remaining-changed callback and false by the callback registered with taa;
    /// IsCooldownActive returns it.
    /// </summary>
    bool _loginSuccessful;
    /// <summary>
    /// Byte data of the robot currently previewed; compared by reference in onLoadRobotToModelView
    /// and set to null by cleanupMachineMesh.
    /// </summary>
    byte[] _robotDataToLoad;
    RobotShopMainView _robotShopView;
    MothershipPropActivator _mothershipPropActivator;
    /// <summary>
    /// Pooled cube GameObjects of the previewed robot, handed back to MachinePool in
    /// cleanupMachineMesh.
    /// </summary>
    readonly FasterList<GameObject> _robotCubeObjects = new FasterList<GameObject>();
    readonly FasterList<InventoryItem> _robotCubes = new FasterList<InventoryItem>();

    /// <summary>
    /// Set by the equipment request; on failure a ToggleState built from three false values is
    /// stored instead.
    /// </summary>
    ToggleState _playerMachineData;
    ColorPaletteData _colorPalette;
    /// <summary>
    /// A failure kept until OnFrameworkInitialized shows it; set by the palette request or by
    /// MachineLoadEnumerator.OnLoadFailed.
    /// </summary>
    ServiceBehaviour _serviceBehaviourFailure;
    /// <summary>
    /// Starts as an empty lambda, so the delegate is never null even after every added listener has
    /// been removed again.
    /// </summary>
    Action<Vector3, Vector3> _onCubeMoved = (from, to) => { };

    ICubeFactory _cubeFactory;
    IGameplayService _showcaseService;
    GarageSlotPresenter _rotator;
    MessageEvents _navigator;
    LoadingIconPresenter _loadingIcon;
    CommandBuilder _audioPlayer;
    IServiceRequestFactory _requestFactory;
    EnemyWaveSystem _timerService;
    ICubeList _cubeList;
    TrailRenderer2 _cameraRig;

    /// <summary>
    /// Synchronized locks on this instance, so concurrent add and remove calls do not overwrite
    /// each other's change to the delegate.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddCubeMovedListener(Action<Vector3, Vector3> listener)
    {
        _onCubeMoved += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveCubeMovedListener(Action<Vector3, Vector3> listener)
    {
        _onCubeMoved -= listener;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // Removed again in OnFrameworkDestroyed; pause and resume both return the view to the
        // showroom.
        Navigator.AddMessageListener(onLoadRobotToModelView);
        Navigator.AddPauseListener(onCloseModelRequested);
        Navigator.AddResumeListener(onCloseModelRequested);

        TimerService.AddRemainingChangedListener(onLoginSuccessful);
        TimerService.taa(onLoginFail);

        // The palette arrives through the answer into _colorPalette; a failure is only stored here
        // and reported later in OnFrameworkInitialized.
        IColorPaletteRequest paletteRequest = RequestFactory.Create<IColorPaletteRequest>();
        paletteRequest.SetAnswer(new ServiceAnswer<ColorPaletteData>(palette => { _colorPalette = palette; },
                                                                     failure => { _serviceBehaviourFailure = failure; }));
        paletteRequest.Execute();

        requestPlayerEquipment();
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // Logs and shows a stored failure once, then clears it; without an exception in the
        // failure, a new exception with a resolved message is logged instead.
        if (_serviceBehaviourFailure != null)
        {
            if (_serviceBehaviourFailure.exceptionThrown != null)
            {
                Debug.LogException(_serviceBehaviourFailure.exceptionThrown);
            }
            else
            {
                Debug.LogException(new Exception(StringResolver.ResolveString(1518538912)));
            }

            ErrorWindow.ShowServiceErrorWindow(_serviceBehaviourFailure);

            _serviceBehaviourFailure = null;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Navigator.RemoveMessageListener(onLoadRobotToModelView);
        Navigator.RemovePauseListener(onCloseModelRequested);
        Navigator.RemoveResumeListener(onCloseModelRequested);
    }

    /// <summary>
    /// Each injected dependency has a setter for the container and a private getter for this class.
    /// </summary>
    [Inject]
    internal ICubeFactory CubeFactory
    {
        private get
        {
            return _cubeFactory;
        }

        set
        {
            _cubeFactory = value;
        }
    }

    [Inject]
    internal IGameplayService ShowcaseService
    {
        private get
        {
            return _showcaseService;
        }

        set
        {
            _showcaseService = value;
        }
    }

    [Inject]
    internal GarageSlotPresenter Rotator
    {
        private get
        {
            return _rotator;
        }

        set
        {
            _rotator = value;
        }
    }

    [Inject]
    internal MessageEvents Navigator
    {
        private get
        {
            return _navigator;
        }

        set
        {
            _navigator = value;
        }
    }

    [Inject]
    internal LoadingIconPresenter LoadingIcon
    {
        private get
        {
            return _loadingIcon;
        }

        set
        {
            _loadingIcon = value;
        }
    }

    [Inject]
    internal CommandBuilder AudioPlayer
    {
        private get
        {
            return _audioPlayer;
        }

        set
        {
            _audioPlayer = value;
        }
    }

    [Inject]
    internal IServiceRequestFactory RequestFactory
    {
        private get
        {
            return _requestFactory;
        }

        set
        {
            _requestFactory = value;
        }
    }

    [Inject]
    internal EnemyWaveSystem TimerService
    {
        private get
        {
            return _timerService;
        }

        set
        {
            _timerService = value;
        }
    }

    /// <summary>
    /// MachinePool takes back cube objects in cleanupMachineMesh; GridEffects is notified after a
    /// cleanup that removed cubes.
    /// </summary>
    [Inject]
    internal GameObjectPool MachinePool { get; private set; }

    [Inject]
    internal DamageNumbers GridEffects { get; private set; }

    [Inject]
    internal ICubeList CubeList
    {
        private get
        {
            return _cubeList;
        }

        set
        {
            _cubeList = value;
        }
    }

    [Inject]
    internal BadgeEventSource ModelUploader { get; private set; }

    [Inject]
    internal TrailRenderer2 CameraRig
    {
        private get
        {
            return _cameraRig;
        }

        set
        {
            _cameraRig = value;
        }
    }

    /// <summary>
    /// Depends on requestPlayerEquipment having answered, since it reads the stored equipment data.
    /// </summary>
    public bool IsReady()
    {
        return _playerMachineData.IsVisible;
    }

    public bool IsCooldownActive()
    {
        return _loginSuccessful;
    }

    public bool IsRoboShopVisible()
    {
        // Requires SetMainView to have been called first.
        return _robotShopView.IsActive;
    }

    public void SetMainView(RobotShopMainView robotShopMainView)
    {
        _robotShopView = robotShopMainView;
    }

    public void BindModelView(RobotShopModelView modelView)
    {
        // Closing the model view returns to the showroom, the same as a pause or resume message.
        modelView.OnCloseRequestedEvent += onCloseModelRequested;
    }

    public void SetPropActivator(MothershipPropActivator activator)
    {
        _mothershipPropActivator = activator;
    }

    public ScreenOpenResult ShowRoboShop()
    {
        _robotShopView.Show();

        Navigator.RaiseStart();

        return default(ScreenOpenResult);
    }

    /// <summary>
    /// Raises stop first, recycles the preview cubes before hiding the view, restores the rotator's
    /// name and deactivates the shop prop; it always returns true.
    /// </summary>
    public bool HideRoboShop()
    {
        Navigator.RaiseStop();

        cleanupMachineMesh();

        _robotShopView.Hide();

        Rotator.ReapplyCurrentName();

        SetRoboshopActive(false);

        return true;
    }

    void onLoadRobotToModelView(RobotPreviewData data)
    {
        // The showcase is cleared and the view, prop and camera offset are set on every call, even
        // when the same robot data is already loaded.
        ShowcaseService.RemoveAllCubes();

        _robotShopView.SwitchToModelView();
        _mothershipPropActivator.SetRobotName(data.ore());
        _mothershipPropActivator.SwitchRobotShopProp();
        _mothershipPropActivator.ActivateRoboshop();
        CameraRig.SetRigOffset(new Vector3(4.0f, 0.0f, 4.0f));

        // Reference comparison of arrays: loading the same array twice skips the rebuild, while a
        // different array first recycles the old cubes and then starts a new load.
        if (_robotDataToLoad != data.oqy())
        {
            cleanupMachineMesh();

            _robotDataToLoad = data.oqy();

            MachineModel machine = new MachineModel(_robotDataToLoad);

            // Colors are applied to the model before the loader receives it.
            machine.SetColorData(data.orc());
            TaskRunner.Instance.Run(loadCubesMachineForPreview(machine, data.ore(), data.org()), true);
        }
    }

    void onCloseModelRequested()
    {
        _robotShopView.SwitchToShowroomView();
    }

    void requestPlayerEquipment()
    {
        WorldDataRequest equipmentReq = RequestFactory.Create<WorldDataRequest>();
        // Both outcomes end in onRetrievePlayerEquipment, so _playerMachineData is set whether the
        // request succeeds or fails.
        equipmentReq.SetAnswer(new ServiceAnswer<ToggleState>(onRetrievePlayerEquipment, onPlayerEquipmentRequestFail));
        equipmentReq.Execute();
    }

    void onRetrievePlayerEquipment(ToggleState data)
    {
        _playerMachineData = data;
    }

    IEnumerator loadCubesMachineForPreview(MachineModel a_machine, string a_name, long a_id)
    {
        // Not a yield-based method: it fills a MachineLoadEnumerator by hand, giving it the same
        // machine, name and id under both field sets, plus the presenter as owner.
        MachineLoadEnumerator loader = new MachineLoadEnumerator();

        loader.machine = a_machine;
        loader.machineName = a_name;
        loader.machineId = a_id;
        loader.model = a_machine;
        loader.modelName = a_name;
        loader.modelId = a_id;
        loader.owner = this;

        return loader;
    }

    void cleanupMachineMesh()
    {
        // Recorded before clearing so GridEffects is notified only when there were cubes to
        // remove.
        bool wasDone = _robotCubeObjects.Count > 0;

        for (int i = 0; i < _robotCubeObjects.Count; i++)
        {
            MachinePool.Recycle(_robotCubeObjects[i]);
        }

        _robotCubes.Clear();
        _robotCubeObjects.Clear();
        // Clearing the data lets the next load message rebuild even an array that was shown
        // before.
        _robotDataToLoad = null;

        if (wasDone)
        {
            GridEffects.abwg();
        }
    }

    public void OnShowcaseOpened()
    {
    }

    public void EnableRotation()
    {
        Rotator.SetPendingSave(true);
    }

    public void SetRoboshopActive(bool toggle)
    {
        if (toggle)
        {
            _mothershipPropActivator.ActivateRoboshop();
        }
        else
        {
            _mothershipPropActivator.DeactivateRoboshop();
        }
    }

    void onLoginSuccessful(TimeSpan msSinceLogin)
    {
        _loginSuccessful = true;
    }

    void onLoginFail()
    {
        _loginSuccessful = false;
    }

    void onPlayerEquipmentRequestFail(ServiceBehaviour s)
    {
        onRetrievePlayerEquipment(new ToggleState(false, false, false));
    }

    private sealed partial class MachineLoadEnumerator : IEnumerator<object>, IEnumerator, IDisposable
    {
        internal Byte3 startColor;
        internal Byte3 endColor;
        internal MachineModel machine;
        internal FasterListEnumerator<CubePlacement> cubeEnumerator;
        internal CubePlacement currentCube;
        internal Byte3 cubeColor;
        internal float elapsed;
        internal float duration;
        internal float startY;
        internal float endY;
        internal float stepDelay;
        internal int loopIndex;
        internal int cubeCount;
        internal bool isFinished;
        internal Bounds bounds;
        internal CubeGroup layout;
        internal int index;
        internal FasterListEnumerator<CubePlacement> innerEnumerator;
        internal CubePlacement innerCube;
        internal InventoryItem item;
        internal GameObject cubeObject;
        internal Collider[] hits;
        internal Collider[] overlaps;
        internal int hitIndex;
        internal Collider hit;
        internal string machineName;
        internal zh priceSource;
        internal FasterReadOnlyList<CubePlacement> cubeList;
        internal CubePlacement cube;
        internal long machineId;
        internal bbt request;
        /// <summary>
        /// Position of the loader; Dispose sets it to -1.
        /// </summary>
        internal int state;
        internal object current;
        internal MachineModel model;
        internal string modelName;
        internal long modelId;
        /// <summary>
        /// Gives the loader access to the presenter's Navigator, LoadingIcon and stored failure.
        /// </summary>
        internal RoboShopPresenter owner;

        object IEnumerator<object>.Current
        {
            get
            {
                return current;
            }
        }

        object IEnumerator.Current
        {
            get
            {
                return current;
            }
        }

        public void Dispose()
        {
            // State is read before being set to -1 so the check sees where the loader was; only
            // position 2 has a live innerEnumerator to dispose.
            int previousState = state;

            state = -1;

            if (previousState == 2)
            {
                ((IDisposable)innerEnumerator).Dispose();
            }
        }

        public void Reset()
        {
            // Restarting is not supported; a new loader has to be built.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Signals the navigator that loading finished and hides the loading icon.
        /// </summary>
        internal void FinishLoading()
        {
            owner.Navigator.RaiseFinish();
            owner.LoadingIcon.NotifyLoadingDone();
        }

        internal void OnLoadFailed(ServiceBehaviour failure)
        {
            // The failure is stored on the owner for OnFrameworkInitialized, logged remotely with
            // a resolved message plus the result of priceSource.kxj(), and the loading icon is
            // hidden.
            owner._serviceBehaviourFailure = failure;

            RemoteLogger.LogError(StringResolver.ResolveString(1518548257),
                                  StringResolver.ResolveString(1518545575) + priceSource.kxj(),
                                  null,
                                  null);

            owner.LoadingIcon.NotifyLoadingDone();
        }
    }
}
