using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.ES;

sealed class FirePressedEngine : SingleNodeEngine<MachineInputNode>, IWaitForFrameworkDestruction
{
    public FirePressedEngine(FirePressedObservable firePressedObservable)
    {
        _firePressedObservable = firePressedObservable;
    }

    protected override void Add(MachineInputNode node)
    {
        if (node.machineInput.firePressed != null)
        {
            node.machineInput.firePressed.subscribers += OnFirePressed;
            _inputNodes[node.ID] = node;
        }
    }

    protected override void Remove(MachineInputNode node)
    {
        if (_inputNodes.Remove(node.ID))
        {
            node.machineInput.firePressed.subscribers -= OnFirePressed;
        }
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        foreach (MachineInputNode node in _inputNodes.Values)
        {
            node.machineInput.firePressed.subscribers -= OnFirePressed;
        }
        _inputNodes.Clear();
    }

    void OnFirePressed(IMachineInputComponent machineInput, int fireAxis)
    {
        foreach (MachineInputNode node in _inputNodes.Values)
        {
            if (node.machineInput == machineInput)
            {
                int machineId = node.ID;
                _firePressedObservable.Dispatch(ref machineId);
                return;
            }
        }
    }

    readonly FirePressedObservable _firePressedObservable;
    readonly Dictionary<int, MachineInputNode> _inputNodes = new Dictionary<int, MachineInputNode>();
}
