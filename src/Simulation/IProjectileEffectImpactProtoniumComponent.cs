/*
 * Exposes read-only protonium impact prefabs, prefab and prefab_E, with no audio event.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactProtoniumComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }
    }
}
