/*
 * Holds a settable cone angle, raycast count and circle count, plus a read-only ParticleSystem
 * array of bullets.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface IIonDistorterProjectileConeComponent
    {
        float coneAngle { get; set; }
        int numOfRaycasts { get; set; }
        int numOfCircles { get; set; }
        ParticleSystem[] bullets { get; }
    }
}
