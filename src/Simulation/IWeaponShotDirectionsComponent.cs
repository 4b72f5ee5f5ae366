/*
 * Exposes a read-only list of float direction angles and a multiple-shot flag.
 */
using UnityEngine;
using Svelto.ES.Legacy;
using System.Collections.Generic;

namespace Simulation
{
    public interface IWeaponShotDirectionsComponent
    {
        List<float> directionAngles { get; }
        bool multipleShot { get; }
    }
}
