using Svelto.Ticker;
using UnityEngine;

internal interface IMachineComponent
{
    void InitialiseComponent(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker, CameraAngleTracker cameraTracker, MachineRegistry machines);
}
