/*
 * Holds a settable float end time for a nano beam.
 */
using UnityEngine;
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface INanoBeamTimeComponent
    {
        float endTime { get; set; }
    }
}
