/*
 * Exposes read-only dead-effect prefabs, prefab and prefab_E.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileDeadEffectComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }
    }
}
