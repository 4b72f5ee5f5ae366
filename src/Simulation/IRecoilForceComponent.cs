/*
 * Exposes one read-only float recoil force for a weapon.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IRecoilForceComponent
    {
        float recoilForce { get; }
    }
}
