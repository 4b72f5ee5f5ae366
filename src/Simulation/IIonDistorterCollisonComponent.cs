/*
 * Pairs a FasterList of projectile direction vectors with checkCollision, a Dispatcher typed on
 * this component with an int payload.
 */
using UnityEngine;
using Svelto.ES.Legacy;
using Svelto.DataStructures;

namespace Simulation
{
    public interface IIonDistorterCollisonComponent
    { 
        FasterList<Vector3> projectileDirections { get; }
        Dispatcher<IIonDistorterCollisonComponent, int> checkCollision { get; }

    }
}
