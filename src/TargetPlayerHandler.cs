/*
 * Listens for target-removed notifications from CubeDamageEvents. When the reported id belongs to
 * the local player, as a Player target in ITargetRegistry, it builds a RequestSpawnPointCommand
 * through CommandBuilder and executes it. The listener is registered only once injection
 * completes.
 */
using Svelto.IoC;
using UnityEngine;

internal sealed class TargetPlayerHandler : IDependencyInjectable
{
    CubeDamageEvents __mMotherShipCubeAdder;
    ITargetRegistry __mLoadoutRegistry;
    CommandBuilder __mServiceRequestFactory;
    public TargetPlayerHandler() : base()
    {
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        // The listener is registered here, after injection, because __ki_mMotherShipCubeAdder must
        // already be set.
        __mMotherShipCubeAdder.AddTargetRemovedListener(new System.Action<int>(OnMothershipCubeAdded));
    }

    [Inject]
    public CubeDamageEvents __ki_mMotherShipCubeAdder
    {
        private get
        {
            return __mMotherShipCubeAdder;
        }
        set
        {
            __mMotherShipCubeAdder = value;
        }
    }

    [Inject]
    public ITargetRegistry __ki_mLoadoutRegistry
    {
        private get
        {
            return __mLoadoutRegistry;
        }
        set
        {
            __mLoadoutRegistry = value;
        }
    }

    [Inject]
    public CommandBuilder __ki_mServiceRequestFactory
    {
        private get
        {
            return __mServiceRequestFactory;
        }
        set
        {
            __mServiceRequestFactory = value;
        }
    }

    void OnMothershipCubeAdded(int cubeTypeId) 
    {
        if (__mLoadoutRegistry.IsLocalPlayer(TargetType.Player, cubeTypeId))
        {
            LoadEditDLCGranted();
        }
    }

    void LoadEditDLCGranted()
    {
        // A new command is built for each notification that matches; nothing is cached between
        // calls.
        RequestSpawnPointCommand dlcGrantedRequest = __mServiceRequestFactory.Build<RequestSpawnPointCommand>();
        dlcGrantedRequest.Execute();
    }
}
