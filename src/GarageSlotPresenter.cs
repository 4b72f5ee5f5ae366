/*
 * Keeps the player's garage slots in a dictionary keyed by slot number, tracks a current, target
 * and saved slot id, and tells listeners about slot, name, save and cube-rebuild changes through
 * multicast delegates. After framework start-up, the cube configuration's completion callback
 * triggers service requests for the slot list and the maximum slot count. Callbacks queued through
 * QueueWhenReady run once both have arrived and a view is set; this is also when the purchase
 * presenter and GarageController are created. Each save chains a machine request, a colour-data
 * request and a deferred machine load before its completion handler rebuilds cube reservations and
 * raises events. SetGarageView and SetPropActivator must be called before any method that reads
 * the view or the prop activator.
 */
using Mothership;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

internal sealed class GarageSlotPresenter : IWaitForFrameworkDestruction, IWaitForFrameworkInitialization
{
    /// <summary>
    /// Accumulates actions from QueueWhenReady until IsReadyForInteraction holds; it is reset to an
    /// empty delegate after each flush, so each action runs once.
    /// </summary>
    private Action pendingCallbacks;

    private readonly bool isReadOnly;

    private bool garageScreenOpened;

    /// <summary>
    /// Keyed by each entry's garageSlot cast to int; every current-slot accessor indexes it with
    /// the current slot id.
    /// </summary>
    private readonly Dictionary<int, GarageSlotDependency> slots;

    private GarageController garageController;

    private uint maxSlotCount;

    private bool maxSlotCountLoaded;

    private bool slotsLoaded;

    private Action<string> nameChanged;

    private Action<uint> slotChanged;

    private Action slotLoaded;

    private Action garageInitialized;

    private Action slotReloaded;

    private Action beforeCubesRebuilt;

    private Action afterCubesRebuilt;

    private Action saveStarted;

    private Action<uint> slotSwitched;

    private Action<GarageSlotDependency> slotDataUpdated;

    private GarageView garageView;

    private MothershipPropActivator propActivator;

    private Vector3 garagePosition;

    private Vector3 garageOffset;

    /// <summary>
    /// Slot the garage shows while it is active; TryLeaveGarageSlot copies it into current and
    /// saved when the two differ.
    /// </summary>
    private uint targetSlotId;

    private uint currentSlotId;

    private uint savedSlotId;

    private bool slotDirty;

    private bool saving;

    private bool slotSwitching;

    /// <summary>
    /// Set externally when a save is due; ActivateGarageSlot performs the save on the next
    /// successful activation and then clears the flag.
    /// </summary>
    private bool pendingSave;

    public GarageSlotPresenter()
    {
        // Every event delegate starts as an empty delegate, so the class can invoke them with no
        // null check even when nobody subscribes.
        this.pendingCallbacks = delegate
        {
        };
        this.slots = new Dictionary<int, GarageSlotDependency>();
        this.nameChanged = delegate
        {
        };
        this.slotChanged = delegate
        {
        };
        this.slotLoaded = delegate
        {
        };
        this.garageInitialized = delegate
        {
        };
        this.slotReloaded = delegate
        {
        };
        this.beforeCubesRebuilt = delegate
        {
        };
        this.afterCubesRebuilt = delegate
        {
        };
        this.saveStarted = delegate
        {
        };
        this.slotSwitched = delegate
        {
        };
        this.slotDataUpdated = delegate
        {
        };
        this.SetSlotSwitching(false);
        this.SetSaving(false);
    }

    /// <summary>
    /// Synchronized locks on this instance, so concurrent subscribe and unsubscribe calls cannot
    /// lose delegate combinations; invocations elsewhere in the class take no lock.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeNameChanged(Action<string> action)
    {
        this.nameChanged += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeNameChanged(Action<string> action)
    {
        this.nameChanged -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSlotChanged(Action<uint> action)
    {
        this.slotChanged += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSlotChanged(Action<uint> action)
    {
        this.slotChanged -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSlotLoaded(Action action)
    {
        this.slotLoaded += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSlotLoaded(Action action)
    {
        this.slotLoaded -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeGarageInitialized(Action action)
    {
        this.garageInitialized += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeGarageInitialized(Action action)
    {
        this.garageInitialized -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSlotReloaded(Action action)
    {
        this.slotReloaded += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSlotReloaded(Action action)
    {
        this.slotReloaded -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeBeforeCubesRebuilt(Action action)
    {
        this.beforeCubesRebuilt += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeBeforeCubesRebuilt(Action action)
    {
        this.beforeCubesRebuilt -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeAfterCubesRebuilt(Action action)
    {
        this.afterCubesRebuilt += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeAfterCubesRebuilt(Action action)
    {
        this.afterCubesRebuilt -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSaveStarted(Action action)
    {
        this.saveStarted += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSaveStarted(Action action)
    {
        this.saveStarted -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSlotSwitched(Action<uint> action)
    {
        this.slotSwitched += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSlotSwitched(Action<uint> action)
    {
        this.slotSwitched -= action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void SubscribeSlotDataUpdated(Action<GarageSlotDependency> action)
    {
        this.slotDataUpdated += action;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void UnsubscribeSlotDataUpdated(Action<GarageSlotDependency> action)
    {
        this.slotDataUpdated -= action;
    }

    /// <summary>
    /// Undoes the registrations made in OnFrameworkInitialized. It also removes the CPU listener,
    /// which is added in LoadGarageSlots rather than at initialization.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.RobotStatusService.RemoveCpuRatingListener(this.OnCpuChanged);
        this.ScreenManager.ScreenRequestRejected -= this.OnScreenOpened;
        this.SlotEventBus.abjg(this.OnSlotCubesChanged);
        this.SlotStorage.RemoveRefreshedListener(this.RefreshGarageNameTag);
    }

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        // The slot list and the max-count requests go out from CubeManager's completion callback.
        // Both async answers must arrive before IsReadyForInteraction can turn true.
        this.CubeManager.SetCompletionCallback(delegate
        {
            this.LoadGarageSlots();
            this.LoadMaxSlotCount();
        });
        this.SlotEventBus.abjf(this.OnSlotCubesChanged);
        this.ScreenManager.ScreenRequestRejected += this.OnScreenOpened;
        this.SlotStorage.AddRefreshedListener(this.RefreshGarageNameTag);
    }

    /// <summary>
    /// The injection container fills these properties through their public setters; the getters are
    /// private, so only this class reads them.
    /// </summary>
    [Inject]
    public IServiceRequestFactory ServiceRequestFactory
    {
        private get;
        set;
    }

    [Inject]
    public BadgeEventSource CubeProvider
    {
        private get;
        set;
    }

    [Inject]
    public CubeConfig CubeManager
    {
        private get;
        set;
    }

    [Inject]
    public IGameObjectFactory GameObjectFactory
    {
        private get;
        set;
    }

    [Inject]
    public GameStateStore ScreenManager
    {
        private get;
        set;
    }

    [Inject]
    public IContainer Container
    {
        private get;
        set;
    }

    [Inject]
    public IGameplayService ColorDataManager
    {
        private get;
        set;
    }

    [Inject]
    public CursorController AuxiliaryService
    {
        private get;
        set;
    }

    [Inject]
    public CpuBudgetSource RobotStatusService
    {
        private get;
        set;
    }

    [Inject]
    public IUiRouter MothershipService
    {
        private get;
        set;
    }

    [Inject]
    public ParticleFactory SlotEventBus
    {
        private get;
        set;
    }

    [Inject]
    public VibrationFeedback SlotStorage
    {
        private get;
        set;
    }

    [Inject]
    public CheatDetector SlotRepository
    {
        private get;
        set;
    }

    [Inject]
    public ControlSettingsMenu SlotCatalog
    {
        private get;
        set;
    }

    [Inject]
    internal ICubeList CubeList
    {
        private get;
        set;
    }

    [Inject]
    internal MachineLoader ColorDataApplier
    {
        private get;
        set;
    }

    [Inject]
    internal LoadingIconPresenter LoadingIcon
    {
        private get;
        set;
    }

    public void SetGarageView(GarageView view)
    {
        this.garageView = view;
    }

    private GarageView GetGarageView()
    {
        return this.garageView;
    }

    public void SetPropActivator(MothershipPropActivator mothershipPropActivator)
    {
        this.propActivator = mothershipPropActivator;
    }

    private MothershipPropActivator GetPropActivator()
    {
        return this.propActivator;
    }

    public void SetGaragePosition(Vector3 position)
    {
        this.garagePosition = position;
    }

    public void SetGarageOffset(Vector3 offset)
    {
        this.garageOffset = offset;
    }

    /// <summary>
    /// This and the other current-slot accessors index the dictionary directly. They throw
    /// KeyNotFoundException when the current id has no entry, for example before the first slot
    /// load completes.
    /// </summary>
    public bool CanCurrentSlotBeRated()
    {
        return this.slots[(int)this.GetCurrentSlotId()].canBeRated;
    }

    public void SetCurrentSlotRatable(bool canBeRated)
    {
        this.slots[(int)this.GetCurrentSlotId()].canBeRated = canBeRated;
    }

    public uint GetCurrentCrfId()
    {
        return this.slots[(int)this.GetCurrentSlotId()].crfId;
    }

    public FasterList<MovementCategory> GetCurrentMovementCategories()
    {
        return this.slots[(int)this.GetCurrentSlotId()].movementCategories;
    }

    public float GetCurrentRobotCpu()
    {
        return (float)this.slots[(int)this.GetCurrentSlotId()].robotCPU;
    }

    public string GetCurrentSlotName()
    {
        return this.GetCurrentName();
    }

    public UniqueSlotIdentifier GetCurrentUniqueSlotId()
    {
        return this.slots[(int)this.GetCurrentSlotId()].uniqueSlotId;
    }

    public int GetSlotCount()
    {
        return this.slots.Count;
    }

    /// <summary>
    /// Returns 0 until LoadMaxSlotCount's answer arrives, whatever the field holds.
    /// </summary>
    public uint GetMaxSlotCount()
    {
        if (this.maxSlotCountLoaded)
        {
            return this.maxSlotCount;
        }
        return 0U;
    }

    public uint GetTargetSlotId()
    {
        return this.targetSlotId;
    }

    private void SetTargetSlotId(uint slotId)
    {
        this.targetSlotId = slotId;
    }

    public uint GetCurrentSlotId()
    {
        return this.currentSlotId;
    }

    private void SetCurrentSlotId(uint slotId)
    {
        this.currentSlotId = slotId;
    }

    public uint GetSavedSlotId()
    {
        return this.savedSlotId;
    }

    private void SetSavedSlotId(uint slotId)
    {
        this.savedSlotId = slotId;
    }

    public void SetSlotDirty(bool value)
    {
        this.slotDirty = value;
    }

    /// <summary>
    /// Readiness needs all three conditions: the slots loaded, the max count loaded and a view set.
    /// Losing any one makes the interaction entry points refuse or queue.
    /// </summary>
    public bool IsReadyForInteraction()
    {
        return this.slotsLoaded && this.maxSlotCountLoaded && this.GetGarageView() != null;
    }

    public bool IsSaving()
    {
        return this.saving;
    }

    public void SetSaving(bool value)
    {
        this.saving = value;
    }

    public bool IsSlotSwitching()
    {
        return this.slotSwitching;
    }

    public void SetSlotSwitching(bool value)
    {
        this.slotSwitching = value;
    }

    public bool IsPendingSave()
    {
        return this.pendingSave;
    }

    public void SetPendingSave(bool value)
    {
        this.pendingSave = value;
    }

    /// <summary>
    /// Appends first, then flushes if ready, so earlier queued actions run before this one.
    /// Example: A and B are queued while not ready, and C arrives once ready; A, B and C then run
    /// in that order.
    /// </summary>
    public void QueueWhenReady(Action action)
    {
        this.pendingCallbacks += action;
        if (this.IsReadyForInteraction())
        {
            this.pendingCallbacks();
            this.pendingCallbacks = delegate
            {
            };
        }
    }

    /// <summary>
    /// A subscriber added before the slots load is not called now; it hears only later nameChanged
    /// invocations.
    /// </summary>
    public void SubscribeNameChangedNow(Action<string> action)
    {
        this.nameChanged += action;
        if (this.slotsLoaded)
        {
            action(this.GetCurrentName());
        }
    }

    public void UnsubscribeNameChangedNow(Action<string> action)
    {
        this.nameChanged -= action;
    }

    public void ResetCurrentCrfId()
    {
        this.slots[(int)this.GetCurrentSlotId()].crfId = 0U;
    }

    /// <summary>
    /// Returns DoNotOpen without touching any state when the presenter is not ready. Otherwise it
    /// aligns the target with the current slot, shows the garage props and, if flagged, saves
    /// before updating the cube count and announcing the slot.
    /// </summary>
    public ScreenOpenResult ActivateGarageSlot()
    {
        if (this.IsReadyForInteraction())
        {
            this.SetTargetSlotId(this.GetCurrentSlotId());
            this.SlotRepository.jbf();
            this.SetGarageActive(true);
            if (this.IsPendingSave())
            {
                this.SaveActiveSlot();
                this.SetPendingSave(false);
            }
            this.UpdateCubeCount();
            this.slotChanged(this.GetTargetSlotId());
            MachineSetup.TrackGarageSlotActivated();
            return ScreenOpenResult.Open;
        }
        return ScreenOpenResult.DoNotOpen;
    }

    /// <summary>
    /// Returns true whenever the garage view is active and isReadOnly is false. That holds even
    /// when no slot switch happened, in which case only the props are deactivated.
    /// </summary>
    public bool TryLeaveGarageSlot()
    {
        if (this.IsGarageActive() && !this.isReadOnly)
        {
            bool switched = false;
            // A mismatch means the current id changed away from the target (for example via
            // SetCurrentSlotSilently); the target wins and becomes current and saved.
            if (this.GetTargetSlotId() != this.GetCurrentSlotId())
            {
                this.SetCurrentSlotId(this.GetTargetSlotId());
                this.SetSavedSlotId(this.GetTargetSlotId());
                switched = true;
            }
            this.SlotRepository.jbg();
            this.SetGarageActive(false);
            // Slot events, cube removal, save and name reapply are skipped while IsRoboShopVisible
            // returns true, even though current and saved were already updated.
            if (switched && !this.MothershipService.IsRoboShopVisible())
            {
                this.slotChanged(this.GetTargetSlotId());
                this.ColorDataManager.RemoveAllCubes();
                this.SaveActiveSlot();
                this.ReapplyCurrentName();
            }
            return true;
        }
        return false;
    }

    public void SetGarageActive(bool value)
    {
        if (value)
        {
            this.GetPropActivator().ActivateGarage();
        }
        else
        {
            this.GetPropActivator().DeactivateGarage();
        }
    }

    public void OpenGarage()
    {
        this.EnterGarageScreen();
    }

    /// <summary>
    /// slotsLoaded drops to false for the whole request, so IsReadyForInteraction and
    /// SubscribeNameChangedNow treat the presenter as not loaded until the answer is processed.
    /// </summary>
    public void LoadGarageSlots()
    {
        this.slotsLoaded = false;
        IGarageSlotsRequest serviceRequest = this.ServiceRequestFactory.Create<IGarageSlotsRequest>();
        serviceRequest.SetAnswer(new ServiceAnswer<GarageSnapshot>(delegate (GarageSnapshot snapshot)
        {
            // The snapshot's CubeCount value is taken as the current slot id; the saved id follows
            // it, while the target is left unchanged here.
            this.SetCurrentSlotId(snapshot.CubeCount);
            this.SetSavedSlotId(this.GetCurrentSlotId());
            this.slots.Clear();
            for (int i = 0; i < snapshot.Slots.Count; i++)
            {
                GarageSlotDependency garageSlotDependency = snapshot.Slots[i];
                // Dictionary.Add throws ArgumentException if two entries in the snapshot share a
                // garageSlot value.
                this.slots.Add((int)garageSlotDependency.garageSlot, garageSlotDependency);
            }
            // Cube reservations are rebuilt before slotsLoaded is set. NotifyGarageInitialized
            // runs last, so initialized listeners and the queued presenter creation see the
            // complete slot data.
            this.RebuildAllCubes();
            this.RobotStatusService.AddCpuRatingListener(this.OnCpuChanged);
            this.slotsLoaded = true;
            this.SlotStorage.SetSlotOrder(snapshot.SlotIds);
            this.SlotCatalog.LoadControlSettings(snapshot.Slots);
            this.NotifyGarageInitialized();
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// A lighter reload than LoadGarageSlots. It also resets the target id and shows a loading
    /// message, but it neither registers the CPU listener nor raises garageInitialized. It leaves
    /// slotsLoaded untouched until the answer arrives.
    /// </summary>
    public void LoadGarageSlotsThen(Action onLoaded)
    {
        Action callback = onLoaded;
        this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598414));
        IGarageSlotsRequest serviceRequest = this.ServiceRequestFactory.Create<IGarageSlotsRequest>();
        serviceRequest.SetAnswer(new ServiceAnswer<GarageSnapshot>(delegate (GarageSnapshot snapshot)
        {
            this.LoadingIcon.NotifyLoadingDone();
            this.SetTargetSlotId(snapshot.CubeCount);
            this.SetCurrentSlotId(snapshot.CubeCount);
            this.SetSavedSlotId(this.GetCurrentSlotId());
            this.slots.Clear();
            for (int i = 0; i < snapshot.Slots.Count; i++)
            {
                GarageSlotDependency garageSlotDependency = snapshot.Slots[i];
                this.slots.Add((int)garageSlotDependency.garageSlot, garageSlotDependency);
            }
            this.RebuildAllCubes();
            this.slotsLoaded = true;
            // Invoked unconditionally, so a null onLoaded throws NullReferenceException here after
            // the slots are already replaced.
            callback();
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// Passes the raw maxSlotCount field, which stays 0 until LoadMaxSlotCount's answer arrives.
    /// </summary>
    public void RefreshGarageView()
    {
        this.SlotStorage.SetSlots(this.slots, this.GetCurrentSlotId(), this.maxSlotCount);
        this.UpdateCubeCount();
        this.nameChanged(this.GetCurrentName());
        this.GetPropActivator().SetGarageNameAndBay(this.GetCurrentName(), this.SlotRepository.GetShownBayNumber());
    }

    public void SwitchSlotAndRefresh(uint slot)
    {
        this.SlotStorage.SetSelectedSlot(slot);
        this.RefreshGarageView();
    }

    /// <summary>
    /// Compared against the saved id, not the current one. Selecting the already-saved slot raises
    /// no slotChanged, even if current or target differ from it.
    /// </summary>
    public void SelectTargetSlot(uint slot)
    {
        if (slot != this.GetSavedSlotId())
        {
            this.SetSavedSlotId(slot);
            this.SetCurrentSlotId(slot);
            this.SetTargetSlotId(slot);
            this.slotChanged(this.GetCurrentSlotId());
        }
    }

    /// <summary>
    /// Moves current and saved without touching the target or raising any event.
    /// </summary>
    public void SetCurrentSlotSilently(uint slot)
    {
        this.SetCurrentSlotId(slot);
        this.SetSavedSlotId(this.GetCurrentSlotId());
    }

    /// <summary>
    /// garageController is only assigned in CreateGaragePresenters, so this throws
    /// NullReferenceException if called before the presenter becomes ready.
    /// </summary>
    public void CommitPropPlacement()
    {
        this.garageController.LoadLoadout(this.GetCurrentSlotId());
        this.UpdateCubeCount();
    }

    /// <summary>
    /// Throws ArgumentException if a slot with the same garageSlot already exists.
    /// </summary>
    public void AddSlot(GarageSlotDependency dependency)
    {
        this.slots.Add((int)dependency.garageSlot, dependency);
        this.RefreshGarageView();
    }

    /// <summary>
    /// Reservations are wiped and then rebuilt from every slot's sunkCubes, so repeated calls do
    /// not add up. beforeCubesRebuilt and afterCubesRebuilt bracket the rebuild.
    /// </summary>
    public void RebuildAllCubes()
    {
        this.beforeCubesRebuilt();
        this.CubeManager.ClearAllCubeReservations();
        foreach (KeyValuePair<int, GarageSlotDependency> item in this.slots)
        {
            this.ApplySunkCubes(item.Value);
        }
        this.afterCubesRebuilt();
    }

    /// <summary>
    /// Each sunkCubes entry maps a cube type id to a count. Example: {5: 3} reserves 3 cubes of
    /// type 5, but only if CubeList says type 5 is valid and CubeManager says it is available;
    /// otherwise the entry is skipped silently.
    /// </summary>
    public void ApplySunkCubes(GarageSlotDependency dependency)
    {
        foreach (KeyValuePair<uint, uint> item in dependency.sunkCubes)
        {
            if (this.CubeList.IsCubeValid((CubeTypeID)item.Key) && this.CubeManager.IsCubeAvailable((CubeTypeID)item.Key))
            {
                this.CubeManager.ReserveCubes((CubeTypeID)item.Key, item.Value);
            }
        }
    }

    public bool IsGarageActive()
    {
        return this.GetGarageView().IsActive();
    }

    public void ReapplyCurrentName()
    {
        this.RenameCurrentSlot(this.GetCurrentName());
    }

    /// <summary>
    /// Returns true only when the name actually changes, and only then pushes the slot to
    /// SlotRepository. nameChanged and the prop name tag update on every call, so
    /// ReapplyCurrentName refreshes listeners with no repository write. A null stored name throws
    /// NullReferenceException on Equals.
    /// </summary>
    public bool RenameCurrentSlot(string name)
    {
        int slot = (int)this.GetCurrentSlotId();
        bool result = !this.slots[slot].name.Equals(name);
        this.slots[slot].name = name;
        if (result)
        {
            this.SlotRepository.SetShownSlot(this.GetCurrentSlotId(), this.slots[slot]);
        }
        this.nameChanged(name);
        this.GetPropActivator().SetGarageNameAndBay(name, this.SlotRepository.GetShownBayNumber());
        return result;
    }

    /// <summary>
    /// Loads the currently selected machine, then its colour data for slotId, then applies it;
    /// onCompleted runs only after that whole chain succeeds.
    /// </summary>
    private void RequestSlotDataForSave(uint slotId, Action onCompleted)
    {
        IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<ILoadCurrentMachineRequest>().SetAnswer(new ServiceAnswer<MachineBuildData>(delegate (MachineBuildData data)
        {
            this.LoadSlotColorData(data, Authentication.User.Instance().Username, slotId, onCompleted);
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// This is the only save path that sets the saving flag; OnGarageSlotSaved clears it.
    /// </summary>
    public void SaveGarageSlot()
    {
        this.saveStarted();
        this.SetSaving(true);
        this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598422));
        this.RequestSlotDataForSave(this.GetCurrentSlotId(), this.OnGarageSlotSaved);
    }

    /// <summary>
    /// saveStarted fires even when the presenter is not ready. In that case no request is made, so
    /// no completion event follows.
    /// </summary>
    public void SaveActiveSlot()
    {
        this.saveStarted();
        if (this.IsReadyForInteraction())
        {
            this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598422));
            this.RequestSlotMachine(this.GetCurrentSlotId(), this.OnActiveSlotSaved);
        }
    }

    /// <summary>
    /// Requests the machine for the saved slot id, but the completion updates the shown slot and
    /// raises slotSwitched with the current id.
    /// </summary>
    public void SaveTargetSlotThen(Action onSaved)
    {
        this.saveStarted();
        this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598422));
        this.RequestSlotMachine(this.GetSavedSlotId(), delegate
        {
            this.LoadingIcon.NotifyLoadingDone();
            this.slotReloaded();
            this.RebuildAllCubes();
            this.SlotRepository.SetShownSlot(this.GetCurrentSlotId(), this.slots[(int)this.GetCurrentSlotId()]);
            if (onSaved != null)
            {
                onSaved();
            }
            this.slotSwitched(this.GetCurrentSlotId());
        });
    }

    public bool IsMothershipActive2()
    {
        return this.GetPropActivator().IsMothershipActive();
    }

    public bool IsGaragePropActive()
    {
        return this.GetPropActivator().garageProp.activeSelf;
    }

    /// <summary>
    /// The colour request is keyed by user name and slot id; the bytes are attached to the machine
    /// model before ApplyMachine, so the loaded machine carries them.
    /// </summary>
    private void LoadSlotColorData(MachineBuildData data, string userName, uint slotId, Action onDone)
    {
        IRobotColorDataRequest serviceRequest = this.ServiceRequestFactory.Create<IRobotColorDataRequest, NameIdPair>(new NameIdPair(userName, slotId));
        serviceRequest.SetAnswer(new ServiceAnswer<byte[]>(delegate (byte[] response)
        {
            data.Model.SetColorData(response);
            this.ApplyMachine(data, onDone, slotId);
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// Uses AchievementRequest with an AchievementQuery for slotId and true as the machine source;
    /// the result then goes through the same colour-data chain as RequestSlotDataForSave.
    /// </summary>
    private void RequestSlotMachine(uint slotId, Action onComplete)
    {
        IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<AchievementRequest, AchievementQuery>(new AchievementQuery(slotId, true)).SetAnswer(new ServiceAnswer<MachineBuildData>(delegate (MachineBuildData data)
        {
            this.LoadSlotColorData(data, Authentication.User.Instance().Username, slotId, onComplete);
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// The actual load is deferred into CubeManager's completion callback. If setting the model,
    /// removing cubes or loading throws, onDone still runs before the exception is logged. That way
    /// the loading icon and save-state handling in the completion handlers are not left hanging.
    /// </summary>
    private void ApplyMachine(MachineBuildData response, Action onDone, uint slotId)
    {
        this.CubeManager.SetCompletionCallback(delegate
        {
            try
            {
                this.ColorDataManager.SetMachineModel(response.Model);
                this.ColorDataManager.RemoveAllCubes();
                this.ColorDataApplier.LoadMachine(response.Model, onDone, slotId);
            }
            catch (Exception ex)
            {
                onDone();
                Utility.Console.LogException(ex);
            }
        });
    }

    /// <summary>
    /// Called when the max-count answer arrives; QueueWhenReady covers the case where the slot load
    /// finishes last.
    /// </summary>
    private void FlushPendingCallbacks()
    {
        if (this.IsReadyForInteraction())
        {
            this.pendingCallbacks();
            this.pendingCallbacks = delegate
            {
            };
        }
    }

    /// <summary>
    /// The target is aligned with the current slot before the async request. OnGarageOpened then
    /// hides the loading message and pushes the current slot to SlotRepository.
    /// </summary>
    private void EnterGarageScreen()
    {
        this.ScreenManager.ShowScreen(GuiScreens.Garage);
        this.SetTargetSlotId(this.GetCurrentSlotId());
        this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598422));
        ISetSelectedRobotRequest serviceRequest = this.ServiceRequestFactory.Create<ISetSelectedRobotRequest, st>(new st(this.GetCurrentSlotId()));
        serviceRequest.SetAnswer(new ServiceAnswer<st>(this.OnGarageOpened, this.OnServiceError));
        serviceRequest.Execute();
    }

    private void LoadMaxSlotCount()
    {
        IFetchMaxGarageSlotCountRequest serviceRequest = this.ServiceRequestFactory.Create<IFetchMaxGarageSlotCountRequest>();
        serviceRequest.SetAnswer(new ServiceAnswer<uint>(delegate (uint numGarages)
        {
            // The flag is set before flushing, so IsReadyForInteraction can return true inside the
            // flush.
            this.maxSlotCountLoaded = true;
            this.maxSlotCount = numGarages;
            this.FlushPendingCallbacks();
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    /// <summary>
    /// Always writes to the current slot, whichever slot the CPU value was computed for.
    /// </summary>
    private void OnCpuChanged(uint response)
    {
        this.slots[(int)this.GetCurrentSlotId()].robotCPU = response;
    }

    private void NotifyGarageInitialized()
    {
        this.garageInitialized();
        this.QueueWhenReady(this.CreateGaragePresenters);
    }

    /// <summary>
    /// numberCubes becomes the size of CubeProvider.GetPlayers(). The slot is then pushed to
    /// SlotRepository and the name reapplied, which raises nameChanged again.
    /// </summary>
    private void UpdateCubeCount()
    {
        int slot = (int)this.GetCurrentSlotId();
        this.slots[slot].numberCubes = (uint)this.CubeProvider.GetPlayers().Count;
        this.SlotRepository.SetShownSlot(this.GetCurrentSlotId(), this.slots[slot]);
        this.ReapplyCurrentName();
    }

    /// <summary>
    /// Hides the loading message and shows an error window. Its main button shows the loading
    /// message again and reruns the behaviour's MainBehaviour; the alternative action is passed
    /// through unchanged.
    /// </summary>
    private void OnServiceError(ServiceBehaviour behaviour)
    {
        this.LoadingIcon.NotifyLoadingDone();
        ErrorWindow.ShowErrorWindow(new GenericErrorData(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText, behaviour.alternativeText, delegate
        {
            this.LoadingIcon.NotifyLoading(StringResolver.ResolveString(1518598422));
            behaviour.MainBehaviour();
        }, behaviour.Alternative), null, true);
    }

    /// <summary>
    /// The answer is applied to the slot named by data.Id rather than the requested slotId, and a
    /// missing key throws. Cube reservations are not rebuilt here; only the stored counts and the
    /// shown slot change.
    /// </summary>
    private void OnSlotCubesChanged(uint slotId)
    {
        IServiceRequest serviceRequest = this.ServiceRequestFactory.Create<AchievementRequest, AchievementQuery>(new AchievementQuery(slotId, true)).SetAnswer(new ServiceAnswer<MachineBuildData>(delegate (MachineBuildData data)
        {
            GarageSlotDependency garageSlotDependency = this.slots[(int)data.Id];
            garageSlotDependency.sunkCubes = new Dictionary<uint, uint>();
            // Counts placements per tci value, replacing the old dictionary. Example: three
            // placements with tci 7 and one with tci 9 give {7: 3, 9: 1}.
            foreach (CubePlacement cube in data.Model.agjt().ades())
            {
                uint cubeId = cube.tci;
                if (!garageSlotDependency.sunkCubes.ContainsKey(cubeId))
                {
                    garageSlotDependency.sunkCubes[cubeId] = 0U;
                }
                garageSlotDependency.sunkCubes[cubeId] = garageSlotDependency.sunkCubes[cubeId] + 1U;
            }
            this.SlotRepository.SetShownSlot(data.Id, garageSlotDependency);
        }, this.OnServiceError));
        serviceRequest.Execute();
    }

    private void RefreshGarageNameTag()
    {
        this.GetPropActivator().SetGarageNameAndBay(this.GetCurrentName(), this.SlotRepository.GetShownBayNumber());
    }

    /// <summary>
    /// Registered on ScreenRequestRejected; the flag it sets is only ever turned on.
    /// </summary>
    private void OnScreenOpened(GuiScreens screen)
    {
        if (screen == GuiScreens.Garage)
        {
            this.garageScreenOpened = true;
        }
    }

    private string GetCurrentName()
    {
        return this.slots[(int)this.GetCurrentSlotId()].name;
    }

    /// <summary>
    /// Completes SaveGarageSlot: it clears the saving flag and raises slotLoaded, but does not
    /// rebuild cube reservations.
    /// </summary>
    private void OnGarageSlotSaved()
    {
        this.LoadingIcon.NotifyLoadingDone();
        this.SetSaving(false);
        this.slotLoaded();
        this.UpdateCubeCount();
        this.slotDataUpdated(this.slots[(int)this.GetCurrentSlotId()]);
        this.slotSwitched(this.GetCurrentSlotId());
    }

    /// <summary>
    /// Completes SaveActiveSlot: it raises slotReloaded and rebuilds reservations for all slots
    /// before updating the cube count, so slotDataUpdated listeners see the refreshed data.
    /// </summary>
    private void OnActiveSlotSaved()
    {
        this.LoadingIcon.NotifyLoadingDone();
        this.slotReloaded();
        this.RebuildAllCubes();
        this.UpdateCubeCount();
        this.slotDataUpdated(this.slots[(int)this.GetCurrentSlotId()]);
        this.slotSwitched(this.GetCurrentSlotId());
    }

    private void OnGarageOpened(st response)
    {
        this.LoadingIcon.NotifyLoadingDone();
        this.SlotRepository.SetShownSlot(this.GetCurrentSlotId(), this.slots[(int)this.GetCurrentSlotId()]);
    }

    /// <summary>
    /// Runs once per garage initialization through QueueWhenReady. The purchase presenter is
    /// constructed but not kept by this class, and the controller assigned here is what
    /// CommitPropPlacement uses.
    /// </summary>
    private void CreateGaragePresenters()
    {
        new GaragePurchasePresenter(this.GetGarageView(), this.Container);
        this.garageController = new GarageController(this.Container);
        this.RefreshGarageView();
    }
}
