using Simulation;
using Svelto.Ticker;
using UnityEngine;

internal sealed class CubeLegManager : IMachineComponent, IPhysicallyTickable, ITickable
{
    private Rigidbody _rigidbody;
    private ITicker _ticker;
    private CubeLegController _legs;
    private CubeMechLegController _mechLegs;

    public void InitialiseComponent(Rigidbody rigidbody, MachineInputWrapper input, ITicker ticker, CameraAngleTracker cameraTracker, MachineRegistry machines)
    {
        CubeLeg[] legs = rigidbody.GetComponentsInChildren<CubeLeg>(true);
        CubeMechLeg[] mechLegs = rigidbody.GetComponentsInChildren<CubeMechLeg>(true);
        if (legs.Length == 0 && mechLegs.Length == 0)
        {
            return;
        }
        _legs = new CubeLegController(rigidbody.gameObject, input, LayerMasks.LayerMask04, cameraTracker);
        for (int i = 0; i < legs.Length; i++)
        {
            _legs.AddLeg(legs[i]);
        }
        _mechLegs = new CubeMechLegController(rigidbody.gameObject, machines, input, LayerMasks.LayerMask04, cameraTracker);
        for (int i = 0; i < mechLegs.Length; i++)
        {
            _mechLegs.AddLeg(mechLegs[i]);
        }
        if (_rigidbody == null)
        {
            ticker.Add(this);
        }
        _rigidbody = rigidbody;
        _ticker = ticker;
    }

    public void Tick(float deltaSec)
    {
        if (_rigidbody != null)
        {
            _mechLegs.TickLegs(deltaSec);
        }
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
        _mechLegs.UpdateLegs(deltaSec);
    }
}
