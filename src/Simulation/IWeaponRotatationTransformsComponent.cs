/*
 * Exposes read-only horizontal and vertical Transforms for weapon rotation.
 */
using UnityEngine;

namespace Simulation
{
    public interface IWeaponRotatationTransformsComponent
    {   
        Transform horizontalTransform { get; }
        Transform verticalTransform { get; }
    }
}
