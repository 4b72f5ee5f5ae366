/*
 * Exposes read-only explosion prefabs, prefab and prefab_E, plus an audio event name.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IProjectileEffectExplosionComponent
    {
        GameObject prefab { get; }
        GameObject prefab_E { get; }
        string audioEvent { get; }
    }
}
