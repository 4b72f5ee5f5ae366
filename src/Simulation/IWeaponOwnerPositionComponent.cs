/*
 * Holds a settable Byte3 grid position for a weapon.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IWeaponOwnerPositionComponent
    {
        Byte3 gridPosition { get; set; }
    }
}
