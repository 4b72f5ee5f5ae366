using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class GarageSlotThumbnailSync : IDependencyInjectable
{
    [Inject] internal GarageSlotPresenter     SlotService      { private get; set; }
    [Inject] internal GaragePurchasePresenter ProfileService   { private get; set; }
    [Inject] internal MachineLoader           ThumbnailService { private get; set; }
    [Inject] internal GarageGuiScreen         ShopService      { private get; set; }
    [Inject] internal IServiceRequestFactory  RequestFactory   { private get; set; }
    [Inject] internal ParticleFactory         SlotEventSource  { private get; set; }

    Dictionary<uint, bool>                  _slotDataReady  = new Dictionary<uint, bool>();
    Dictionary<uint, bool>                  _machineLoaded  = new Dictionary<uint, bool>();
    Dictionary<uint, UniqueSlotIdentifier>  _uniqueSlotIds  = new Dictionary<uint, UniqueSlotIdentifier>();
    Dictionary<UniqueSlotIdentifier, uint>  _remoteVersions = new Dictionary<UniqueSlotIdentifier, uint>();

    Action<UniqueSlotIdentifier, uint, uint> _onVersionChanged = (slotId, garageSlot, version) => { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddVersionChangedListener(Action<UniqueSlotIdentifier, uint, uint> listener)
    {
        _onVersionChanged += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveVersionChangedListener(Action<UniqueSlotIdentifier, uint, uint> listener)
    {
        _onVersionChanged -= listener;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        SlotService.SubscribeSlotDataUpdated((GarageSlotDependency slotData) =>
        {
            if (slotData.numberCubes == 0)
                _machineLoaded[slotData.garageSlot] = true;

            _slotDataReady[slotData.garageSlot] = true;
            _uniqueSlotIds[slotData.garageSlot] = new UniqueSlotIdentifier(slotData.uniqueSlotId);
            _remoteVersions[slotData.uniqueSlotId] = slotData.remoteThumbnailVersionNumber;

            CheckRemoteVersion(slotData.garageSlot);
        });
        ThumbnailService.AddOnLoaded(OnMachineLoaded);
        SlotEventSource.AddThumbnailCreatedListener(OnThumbnailCreated);
    }

    public void CheckThumbnailVersion(UniqueSlotIdentifier slotId, Action<UniqueSlotIdentifier, bool> onResult)
    {
        var parameters = new ThumbnailVersionParameters();
        parameters.slotId = slotId;
        var request = RequestFactory.Create<LoadThumbnailVersionRequest, ThumbnailVersionParameters>(parameters);

        uint storedVersion = 0;

        if (_remoteVersions.ContainsKey(slotId))
            storedVersion = _remoteVersions[slotId];
        else
        {
            onResult(slotId, false);
            return;
        }

        request.SetAnswer(new ServiceAnswer<uint>((localVersion) =>
        {
            if (localVersion < storedVersion)
                onResult(slotId, true);
            else
                onResult(slotId, false);
        }, (service) => { }));
        request.Execute();
    }

    void OnMachineLoaded(uint garageSlot)
    {
        _machineLoaded[garageSlot] = true;

        CheckRemoteVersion(garageSlot);
    }

    void CheckRemoteVersion(uint garageSlot)
    {
        if (_machineLoaded.ContainsKey(garageSlot) == false || _slotDataReady.ContainsKey(garageSlot) == false)
            return;

        if (_machineLoaded[garageSlot] == false || _slotDataReady[garageSlot] == false)
            return;

        UniqueSlotIdentifier uniqueSlotId = _uniqueSlotIds[garageSlot];

        var parameters = new ThumbnailVersionParameters();
        parameters.slotId = new UniqueSlotIdentifier(uniqueSlotId);
        var request = RequestFactory.Create<LoadThumbnailVersionRequest, ThumbnailVersionParameters>(parameters);

        uint remoteVersion = _remoteVersions[uniqueSlotId];

        request.SetAnswer(new ServiceAnswer<uint>((localVersion) =>
        {
            if (localVersion == 0 || localVersion < remoteVersion)
                _onVersionChanged(parameters.slotId, garageSlot, remoteVersion);
        }, (service) => _onVersionChanged(parameters.slotId, garageSlot, 1)));
        request.Execute();

        _slotDataReady[garageSlot] = false;
        _machineLoaded[garageSlot] = false;
    }

    void OnThumbnailCreated(uint garageSlot)
    {
        UniqueSlotIdentifier currentSlotId = SlotService.GetCurrentUniqueSlotId();

        var parameters = new ThumbnailVersionParameters();
        parameters.slotId = _uniqueSlotIds[garageSlot];
        var request = RequestFactory.Create<LoadThumbnailVersionRequest, ThumbnailVersionParameters>(parameters);

        uint baseVersion = 0;

        if (_remoteVersions.ContainsKey(currentSlotId))
            baseVersion = _remoteVersions[currentSlotId];

        request.SetAnswer(new ServiceAnswer<uint>((localVersion) =>
        {
            uint highestVersion = baseVersion > localVersion ? baseVersion : localVersion;

            _onVersionChanged(parameters.slotId, garageSlot, highestVersion + 1);
        }, (service) => _onVersionChanged(parameters.slotId, garageSlot, 1)));
        request.Execute();
    }
}
