using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PhysicsSyncRegistrar
{
    [Inject]
    internal ITicker Ticker { private get; set; }

    public void aeel(Rigidbody rigidbody, BadgeEventSource cubes, bool solveFlag)
    {
        PhysicsSync physicsSync = new PhysicsSync(rigidbody, cubes, Ticker, solveFlag);
        Ticker.Add(physicsSync);
    }
}
