/*
 * Exposes read-only secondary impact prefabs, prefab and prefab_E.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactSecondaryComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }
    }
}
