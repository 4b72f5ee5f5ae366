/*
 * Exposes read-only shield impact prefabs, prefab and prefab_E, and two audio event names, a
 * general one and audioEventHitMe.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactShieldComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }
        string audioEvent { get; }

        string audioEventHitMe { get; }
    }
}
