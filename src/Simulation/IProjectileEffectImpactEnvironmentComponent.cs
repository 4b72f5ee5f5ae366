/*
 * Exposes one read-only environment impact prefab and its audio event name.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactEnvironmentComponent
    {
        GameObject prefab { get; }
        string audioEvent { get; }
    }
}
