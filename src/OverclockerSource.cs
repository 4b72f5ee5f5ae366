using System;
using Svelto.Context;
using Svelto.IoC;

internal sealed class OverclockerSource : IDependencyInjectable, IWaitForFrameworkDestruction
{
    public event Action<int, uint, OverclockerLevelData> OverclockChanged;

    [Inject]
    internal ClockCalculator ClockCycles { private get; set; }

    [Inject]
    internal ITargetRegistry TargetFilter { private get; set; }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        ClockCycles.AddLevelUpListener(OnOverclockLevelChanged);
        ClockCycles.AddResetListener(OnOverclockLevelChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ClockCycles.RemoveLevelUpListener(OnOverclockLevelChanged);
        ClockCycles.RemoveResetListener(OnOverclockLevelChanged);
    }

    void OnOverclockLevelChanged(int machineId, uint level)
    {
        if (TargetFilter.IsValidLocal(TargetType.Player, machineId) == false)
        {
            return;
        }

        OverclockerLevelData levelData;
        if (GameCache.overclockerLevels == null || GameCache.overclockerLevels.TryGetValue(level, out levelData) == false)
        {
            return;
        }

        Action<int, uint, OverclockerLevelData> overclockChanged = OverclockChanged;
        if (overclockChanged != null)
        {
            overclockChanged(machineId, level, levelData);
        }
    }
}
