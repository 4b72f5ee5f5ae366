/*
 * Exposes one read-only flag, isEnabled, that reports whether functionals are enabled.
 */
using Svelto.ES.Legacy;
using UnityEngine;

namespace Simulation.Hardware.Movement
{
    public interface IFunctionalsEnabledComponent
    {
        bool isEnabled { get; }
    }
}
