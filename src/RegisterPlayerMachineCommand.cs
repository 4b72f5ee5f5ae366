using Simulation;
using Simulation.Hardware.Movement.Thruster;
using Svelto.Command;
using Svelto.ES;
using Svelto.IoC;
using UnityEngine;

internal sealed class RegisterPlayerMachineCommand : ICommand
{
    private int _playerId;
    private int _teamId;
    private string _playerName;
    private MachineContext _machine;

    [Inject] internal ParentChildIndex ParentChildIndex { private get; set; }
    [Inject] internal ColliderLookup ColliderLookup { private get; set; }
    [Inject] internal GameObjectMap GameObjectMap { private get; set; }
    [Inject] internal TargetRigidbodyRegistry RigidbodyRegistry { private get; set; }
    [Inject] internal MachineRegistry MachineRegistry { private get; set; }
    [Inject] internal PlacementRules PlacementRules { private get; set; }
    [Inject] internal IMatchState MatchState { private get; set; }
    [Inject] internal ITargetRegistry TargetRegistry { private get; set; }
    [Inject] internal IEntityFactory EntityFactory { private get; set; }

    public RegisterPlayerMachineCommand syo(int playerId, int teamId, string playerName, MachineContext machine)
    {
        _playerId = playerId;
        _teamId = teamId;
        _playerName = playerName;
        _machine = machine;
        return this;
    }

    public void Execute()
    {
        int machineId = ParentChildIndex.LeftChild(_playerId);
        _machine.ownerIndex = machineId;
        ParentChildIndex.Link(TargetType.Player, _playerId, machineId);
        ParentChildIndex.SetValue(TargetType.Player, _playerId, machineId);
        ColliderLookup.RegisterLayout(TargetType.Player, machineId, _machine.partsLayout);
        ColliderLookup.RegisterOwner(TargetType.Player, machineId, _machine.damageModel);
        GameObjectMap.Register(TargetType.Player, machineId, _machine.trackedItems[0].primaryRigidbody.gameObject);
        RigidbodyRegistry.SetRigidbody(TargetType.Player, machineId, _machine.trackedItems[0].primaryRigidbody);
        MachineRegistry.Register(TargetType.Player, machineId, _machine.healthState);
        PlacementRules.AddTarget(TargetType.Player, _playerId);
        MatchState.RegisterPlayer(_playerId, _playerName, false);
        TargetRegistry.RegisterTarget(TargetType.Player, _playerId, _teamId);
        BuildMachineEntity(_machine.trackedItems[0].primaryRigidbody.gameObject);
    }

    private void BuildMachineEntity(GameObject machineRoot)
    {
        machineRoot.GetComponent<MachineOwnerMonoBehaviour>().SetOwnedByMe(TargetRegistry.IsMyMachine(TargetType.Player, _playerId));
        machineRoot.GetComponent<ThrusterAudioComponentImplementor>().Initialise(_machine.ownerIndex, machineRoot);
        IEntityDescriptorHolder descriptorHolder = machineRoot.GetComponent<MachineEntityDescriptorHolder>();
        EntityFactory.BuildEntity(_machine.ownerIndex, descriptorHolder.BuildDescriptorType());
    }
}
