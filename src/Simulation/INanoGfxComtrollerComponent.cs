/*
 * Holds a settable NanoBeamGfxController for nano beam graphics.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation
{
    public interface INanoGfxComtrollerComponent
    {
        NanoBeamGfxController controller { get; set; }
    }
}
