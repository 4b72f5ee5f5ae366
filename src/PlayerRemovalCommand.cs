using System.Collections.Generic;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;

sealed class PlayerRemovalCommand : IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, ICommand
{
    IntSerializable _playerId;

    [Inject] public ParentChildIndex        PlayerIndexResolver { private get; set; }
    [Inject] public PlayerIdRegistry        PlayerIdRegistry    { private get; set; }
    [Inject] public IMatchState             NameTable           { private get; set; }
    [Inject] public PlacementRules          PlayerCounter       { private get; set; }
    [Inject] public ColliderLookup          WeaponSlotRegistry  { private get; set; }
    [Inject] public GameObjectMap           PlayerRegistry      { private get; set; }
    [Inject] public TargetRigidbodyRegistry RigidbodyLookup     { private get; set; }
    [Inject] public WeaponRaycastContainer  WeaponRaycasts      { private get; set; }
    [Inject] public ITargetRegistry         TargetChecker       { private get; set; }
    [Inject] public MachineRegistry         WeaponAttachments   { private get; set; }
    [Inject] public MachineUpdaterRegistry  ObjectTracker       { private get; set; }
    [Inject] public ClientRegistry          PlayerSlots         { private get; set; }
    [Inject] public CubeEventsRegistry      NameAssigner        { private get; set; }
    [Inject] public AliveChecker            ModuleOwners        { private get; set; }

    public ICommand Inject(object data)
    {
        _playerId = data as IntSerializable;

        return this;
    }

    public void Execute()
    {
        RemovePlayer(_playerId.Value);
    }

    void RemovePlayer(int playerId)
    {
        string playerName = NameTable.GetName(playerId);
        NameAssigner.UnregisterPlayer(playerId, playerName);

        IList<int> machineIds = PlayerIndexResolver.GetChildren(TargetType.Player, playerId);

        for (int i = 0; i < machineIds.Count; i++)
            RemoveMachine(machineIds[i]);

        PlayerIndexResolver.Unlink(TargetType.Player, playerId);
        PlayerSlots.RemovePlayer(playerId);
        ModuleOwners.RemovePlayer(playerId, playerName);
        TargetChecker.Unregister(TargetType.Player, playerId);
        PlayerCounter.Remove(TargetType.Player, playerId);
        NameTable.RemovePlayer(playerId);
        PlayerIdRegistry.Remove(playerId);
        ObjectTracker.RemoveUpdater(playerId);

        GameObject playerObject = GameObject.Find(StringResolver.ResolveString(1518510410) + playerId);

        if (playerObject != null)
            Object.Destroy(playerObject);

        Utility.Console.Log(StringResolver.ResolveString(1518510368) + playerId);
    }

    void RemoveMachine(int machineId)
    {
        PlayerRegistry.Unregister(TargetType.Player, machineId);
        WeaponSlotRegistry.RemoveColliders(TargetType.Player, machineId);
        WeaponSlotRegistry.RemoveOwner(TargetType.Player, machineId);
        RigidbodyLookup.RemoveRigidbody(TargetType.Player, machineId);
        WeaponAttachments.Unregister(TargetType.Player, machineId);
        WeaponRaycasts.UnregisterWeaponRaycast(machineId);
        PlayerSlots.RemoveMachine(machineId);
    }
}
