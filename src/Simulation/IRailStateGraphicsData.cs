/*
 * Exposes read-only targeting laser prefabs in default, ally and enemy forms, plus a float laser
 * length.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IRailStateGraphicsData
    {
        GameObject targetingLaserPrefab { get; }
        GameObject targetingLaserPrefabAlly { get; }
        GameObject targetingLaserPrefabEnemy { get; }
        float lasersLength { get; }
    }
}
