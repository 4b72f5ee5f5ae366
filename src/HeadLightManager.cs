using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES;
using Svelto.Ticker;
using UnityEngine;

internal sealed class HeadLightManager : IMachineExtraInputComponent, IGroundState, IQueryableNodeEngine, ITickable
{
    private readonly Dictionary<HeadLightSwitch, Action<bool>> _lights = new Dictionary<HeadLightSwitch, Action<bool>>();
    private Rigidbody _rigidbody;
    private MachineInputWrapper _input;
    private ITicker _ticker;
    private bool _toggleHeld;
    private bool _lightsOn;
    private IEngineNodeDB _nodesDB;

    public IEngineNodeDB nodesDB { set { _nodesDB = value; } }

    public void InitialiseMachineExtraInput(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker)
    {
        if (_rigidbody == null)
        {
            ticker.Add(this);
        }
        _rigidbody = rigidbody;
        _input = input;
        _ticker = ticker;
    }

    public bool IsGrounded(int playerId)
    {
        MachineGroundedNode node;
        return _nodesDB.QueryNode(ParentChildIndex.LeftChild(playerId), out node) && node.machineGroundedComponent.grounded;
    }

    public void Connect(HeadLightSwitch headLight, Action<bool> setLight)
    {
        _lights[headLight] = setLight;
        setLight(_lightsOn);
    }

    public void Disconnect(HeadLightSwitch headLight, Action<bool> setLight)
    {
        if (_lights.Remove(headLight))
        {
            setLight(false);
        }
    }

    public void Tick(float deltaSec)
    {
        if (_rigidbody == null)
        {
            _ticker.Remove(this);
            return;
        }
        bool toggle = _input.toggleLight;
        if (toggle && !_toggleHeld)
        {
            _lightsOn = !_lightsOn;
            foreach (Action<bool> setLight in _lights.Values)
            {
                setLight(_lightsOn);
            }
        }
        _toggleHeld = toggle;
    }
}
