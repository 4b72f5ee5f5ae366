/*
 * Publishes world-switch state: the current, target and source WorldSwitchMode, and whether
 * simulation is being entered or left. It also exposes a parallel task collection used during the
 * switch and an event raised after a switch.
 */
using System;
using Svelto.Tasks;

public interface IDispatchWorldSwitching
{
    event Action<WorldSwitchMode> OnWorldJustSwitched;

    ParallelTaskCollection OnWorldIsSwitching { get; }

    WorldSwitchMode CurrentWorld { get; }

    WorldSwitchMode SwitchingTo { get; }

    WorldSwitchMode SwitchingFrom { get; }

    bool SwitchingToSimulation { get; }

    bool SwitchingFromSimulation { get; }
}
