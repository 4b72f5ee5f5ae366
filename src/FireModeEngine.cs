using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

sealed class FireModeEngine : SingleNodeEngine<MachineInputNode>, ITickable
{
    public FireModeEngine(FirePressedObservable firePressedObservable, ViewStateObserver viewStateObserver)
    {
        _firePressedObservable = firePressedObservable;
        viewStateObserver.AddAction(OnViewStateChanged);
    }

    protected override void Add(MachineInputNode node)
    {
        if (node.ownerComponent.ownedByMe)
        {
            _localInputs[node.ID] = node;
        }
    }

    protected override void Remove(MachineInputNode node)
    {
        _localInputs.Remove(node.ID);
        _firing.Remove(node.ID);
    }

    public void Tick(float deltaSec)
    {
        foreach (MachineInputNode node in _localInputs.Values)
        {
            bool pressed = node.machineInput.fire1 > 0f && Cursor.lockState == CursorLockMode.Locked;
            bool wasPressed = _firing.Contains(node.ID);

            if (pressed)
            {
                _firing.Add(node.ID);
                if (!wasPressed || !_singleShot)
                {
                    int machineId = node.ID;
                    _firePressedObservable.Dispatch(ref machineId);
                }
            }
            else if (wasPressed)
            {
                _firing.Remove(node.ID);
            }
        }
    }

    void OnViewStateChanged(ref bool zoomed)
    {
        _singleShot = zoomed;
    }

    readonly FirePressedObservable _firePressedObservable;
    readonly Dictionary<int, MachineInputNode> _localInputs = new Dictionary<int, MachineInputNode>();
    readonly HashSet<int> _firing = new HashSet<int>();
    bool _singleShot;
}
