/*
 * Exposes read-only successful-impact prefabs, prefab and prefab_E, and three audio event names:
 * general, hit me, and enemy hit other.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectImpactSuccessfulComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }

        string audioEvent { get; }
        string audioEventHitMe { get; }
        string audioEventEnemyHitOther { get; }
    }
}
