/*
 * Exposes one read-only Unity Animation for a tesla part.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface ITeslaAnimationComponent
    {
        Animation animation { get; }
    }
}
