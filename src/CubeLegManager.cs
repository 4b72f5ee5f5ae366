using Simulation;
using Svelto.Ticker;
using UnityEngine;

internal sealed class CubeLegManager : IMachineComponent, IPhysicallyTickable
{
    private Rigidbody _rigidbody;
    private ITicker _ticker;
    private CubeLegController _legs;

    public void InitialiseComponent(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker)
    {
        CubeLeg[] legs = rigidbody.GetComponentsInChildren<CubeLeg>(true);
        if (legs.Length == 0)
        {
            return;
        }
        _legs = new CubeLegController(rigidbody.gameObject, input, LayerMasks.LayerMask04);
        for (int i = 0; i < legs.Length; i++)
        {
            _legs.AddLeg(legs[i]);
        }
        if (_rigidbody == null)
        {
            ticker.Add(this);
        }
        _rigidbody = rigidbody;
        _ticker = ticker;
    }

    public void PhysicsTick(float deltaSec)
    {
        if (_rigidbody == null)
        {
            _ticker.Remove(this);
            return;
        }
        _legs.UpdateLegTargets(deltaSec);
        _legs.SimulateLegs(deltaSec);
    }
}
