/*
 * Holds a settable power value, fill amount and progressive-increment flag, and declares a method
 * that plays a not-enough-power animation.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IPowerBarDataComponent
    {
        float powerValue { get; set; }
        float fillAmount { get; set; }
        bool progressiveIncrementActive { get; set; }
        void PlayNotEnoughPowerAnimation(); 
    }
}
