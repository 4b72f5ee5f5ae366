/*
 * Exposes default and enemy muzzle flash prefabs and a list of flash location Transforms, plus a
 * settable activeMuzzleFlash integer.
 */
using UnityEngine;
using System.Collections.Generic;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponMuzzleFlash
    {
        GameObject muzzleFlashPrefab { get; }
        GameObject  muzzleFlashPrefabEnemy { get; }

        List<Transform> muzzleFlashLocations { get; }
        int activeMuzzleFlash { get; set; }
    }
}
