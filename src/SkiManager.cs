using Svelto.Ticker;
using UnityEngine;

internal sealed class SkiManager
{
    private Rigidbody _rigidbody;
    private MachineInputWrapper _input;
    private ITicker _ticker;

    public void InitialiseMachineSkis(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker)
    {
        _rigidbody = rigidbody;
        _input = input;
        _ticker = ticker;
    }
}
