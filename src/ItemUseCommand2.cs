/*
 * Kicks the machine id given through Inject, using the injected service cast to
 * NetworkSpawnTarget, and then clears that machine's targeting state.
 */
using Simulation;
using Svelto.Command;
using Svelto.IoC;
using UnityEngine;
sealed class ItemUseCommand2 : IInjectableCommand<int>, ICommand
{
    int machineId;
    CombatEventSource gameStateService;
    StateReplicator targetingService;
    public ICommand Inject(int machineId)
    {
        // Returns this so that the id can be set and the command handed on in one expression.
        this.machineId = machineId;
        return this;
    }

    [Inject]
    internal CombatEventSource Inventory { set { gameStateService = value; } private get { return gameStateService; } }
    [Inject]
    internal StateReplicator Notifier { set { targetingService = value; } private get { return targetingService; } }

    public void Execute()
    {
        var playerInfo = Inventory as NetworkSpawnTarget;
        playerInfo.Kick(machineId);
        Notifier.ClearTargetState(machineId);
    }

}
