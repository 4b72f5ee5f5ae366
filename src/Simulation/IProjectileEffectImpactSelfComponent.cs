/*
 * Exposes one read-only self-impact prefab and its audio event name.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactSelfComponent
    {
        GameObject prefab { get; }
        string audioEvent { get; }
    }
}
