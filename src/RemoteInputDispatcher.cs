using System.Collections.Generic;
using Svelto.IoC;

sealed class RemoteInputDispatcher
{
    [Inject]
    public ClientRegistry RemoteClients { protected get; set; }

    [Inject]
    public ITargetRegistry TargetQuery { protected get; set; }

    [Inject]
    public ParentChildIndex RemoteDispatch { protected get; set; }
    
    public RemoteInputDispatcher()
    {
        _localMachineInputObjects = new Dictionary<int, List<MachineInputWrapperRemoteClient>>();
    }
    
    public void RegisterClient(int playerID, MachineInputWrapperRemoteClient machineInput)
    {
        if (!_localMachineInputObjects.ContainsKey(playerID))
        {
            _localMachineInputObjects[playerID] = new List<MachineInputWrapperRemoteClient>();
        }

        _localMachineInputObjects[playerID].Add(machineInput);
    }

    public void ForwardInputs(ImpactStateSerializer props)
    {
        foreach (var kvp in props.ImpactStates)
        {
            if (!TargetQuery.IsLocal(TargetType.Player, kvp.Key) && _localMachineInputObjects.ContainsKey(kvp.Key))
            {
                InputPlayerDebug(kvp.Key, kvp.Value);

                foreach (var playerMachine in _localMachineInputObjects[kvp.Key])
                {
                    playerMachine.horizontalAxis = kvp.Value.Pitch;
                    playerMachine.forwardAxis = kvp.Value.Yaw;
                    playerMachine.moveUpwards = kvp.Value.IsEnemy;
                    playerMachine.moveDown = kvp.Value.IsHit;
                    playerMachine.pulseAR = kvp.Value.HitShield;
                    playerMachine.toggleLight = kvp.Value.HitSelf;
                }
            }
        }
    }

    private void InputPlayerDebug(int playerID, ImpactStateSerializer.ImpactState playerInput)
    {
        PlayerHistoryBuffer<RemoteInputData> inputHistory = RemoteClients.GetInputHistory(playerID);

        if (inputHistory != null && playerInput != null)
        {
            var debugInput = new RemoteInputData();
            debugInput.SetHorizontalAxis(playerInput.Pitch);
            debugInput.SetForwardAxis(playerInput.Yaw);
            debugInput.SetMoveUpwards(playerInput.IsEnemy);
            debugInput.SetMoveDown(playerInput.IsHit);
            debugInput.pulseAR = playerInput.HitShield;
            debugInput.SetToggleLight(playerInput.HitSelf);

            inputHistory.Push(debugInput);
        }
    }

    private Dictionary<int, List<MachineInputWrapperRemoteClient>> _localMachineInputObjects;
}
