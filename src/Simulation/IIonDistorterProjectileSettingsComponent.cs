/*
 * Exposes read-only raycast and circle counts; the cone component carries settable counts with the
 * same names.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IIonDistorterProjectileSettingsComponent
    {
        int numOfRaycasts { get; }
        int numOfCircles { get; }
    }
}
