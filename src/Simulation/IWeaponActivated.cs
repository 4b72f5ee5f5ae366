/*
 * Holds one settable flag, activated, for a weapon.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWeaponActivated
    {
        bool activated { get; set; }
    }
}
