/*
 * Holds a settable open flag, a read-only Animation and looping audio name, and four Dispatchers
 * with int payloads for tesla enabled, tesla disabled, collision exit and trigger exit.
 */
using Svelto.ES.Legacy;
using Simulation;
using UnityEngine;

namespace Simulation
{
    public interface ITeslaEffectComponent
    {
        bool isOpen { get; set; }
        Animation animation { get; }

        string audioLoop { get; }

        Dispatcher<ITeslaEffectComponent, int> teslaEnabled { get; }
        Dispatcher<ITeslaEffectComponent, int> teslaDisabled { get; }
        Dispatcher<ITeslaEffectComponent, int> collisionExit { get; }
        Dispatcher<ITeslaEffectComponent, int> triggerExit { get; }
    }
}
