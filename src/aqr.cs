using Svelto.Ticker;
using UnityEngine;

internal sealed class aqr : ITickable
{
    private Rigidbody _rigidbody;
    private IMachineControl _source;
    private MachineInputWrapper _machineInput;
    private ITicker _ticker;

    public void StartForwarding(Rigidbody rigidbody, IMachineControl source, ITicker ticker)
    {
        _rigidbody = rigidbody;
        _source = source;
        _ticker = ticker;
        _machineInput = rigidbody.GetComponent<MachineInputWrapper>();
        if (_machineInput == null)
        {
            _machineInput = rigidbody.gameObject.AddComponent<MachineInputWrapper>();
        }
        _ticker.Add(this);
    }

    public void Tick(float deltaSec)
    {
        if (_rigidbody == null)
        {
            _ticker.Remove(this);
            return;
        }
        _machineInput.horizontalAxis = _source.horizontalAxis;
        _machineInput.forwardAxis = _source.forwardAxis;
        _machineInput.moveUpwards = _source.moveUpwards;
        _machineInput.moveDown = _source.moveDown;
        _machineInput.pulseAR = _source.pulseAR;
        _machineInput.toggleLight = _source.toggleLight;
    }
}
