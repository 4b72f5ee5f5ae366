/*
 * Exposes read-only nano beam prefabs, a default form and an enemy form.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface INanoBeamPrefabComponent
    {
        GameObject beamPrefab { get; }
        GameObject beamPrefabEnemy { get; }
    }
}
