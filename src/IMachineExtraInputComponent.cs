using Svelto.Ticker;
using UnityEngine;

internal interface IMachineExtraInputComponent
{
    void InitialiseMachineExtraInput(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker);
}
