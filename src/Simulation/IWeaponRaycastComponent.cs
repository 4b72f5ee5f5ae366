/*
 * Holds a settable WeaponRaycast object for a weapon.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponRaycastComponent
    {
        WeaponRaycast weaponRaycast { get; set; }
    }
}
