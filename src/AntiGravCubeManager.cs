using Svelto.Ticker;
using UnityEngine;

internal sealed class AntiGravCubeManager
{
    private GameObject _machine;
    private ITicker _ticker;

    public void InitialiseMachineAntiGravCubes(GameObject machine, ITicker ticker)
    {
        _machine = machine;
        _ticker = ticker;
    }
}
