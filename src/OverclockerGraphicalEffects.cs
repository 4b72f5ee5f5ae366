using System.Collections.Generic;
using Svelto.Context;
using Svelto.IoC;

internal sealed class OverclockerGraphicalEffects : IDependencyInjectable, IWaitForFrameworkDestruction
{
    private readonly Dictionary<int, uint> _levels = new Dictionary<int, uint>();

    [Inject]
    internal ClockCalculator OverclockEvents { private get; set; }

    public void OnDependenciesInjected()
    {
        OverclockEvents.AddLevelUpListener(OnLevelChanged);
        OverclockEvents.AddResetListener(OnLevelChanged);
    }

    public void OnFrameworkDestroyed()
    {
        OverclockEvents.RemoveLevelUpListener(OnLevelChanged);
        OverclockEvents.RemoveResetListener(OnLevelChanged);
    }

    public uint GetEffectLevel(int machineId)
    {
        uint level;
        _levels.TryGetValue(machineId, out level);
        return level;
    }

    private void OnLevelChanged(int machineId, uint level)
    {
        _levels[machineId] = level;
    }
}
