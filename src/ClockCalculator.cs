using System;
using System.Collections.Generic;

internal sealed class ClockCalculator
{
    private const float CyclesPerLevel = 100f;

    private readonly Dictionary<ActivationKind, float> _cyclesPerUnit = new Dictionary<ActivationKind, float>
    {
        { ActivationKind.Award, 1f },
        { ActivationKind.Activation, 10f },
        { ActivationKind.SelfFusion, 5f },
        { ActivationKind.KillBonus, 20f }
    };

    private readonly Dictionary<int, float> _clockCycles = new Dictionary<int, float>();
    private readonly Dictionary<int, uint> _levels = new Dictionary<int, uint>();

    private event Action<int, uint> _levelUp;
    private event Action<int, float, float, float> _energyChanged;
    private event Action<int, uint> _reset;

    public bool TryCalculateClockCycles(int playerId, int sourceId, ActivationKind activationKind, uint count, out float clockCycles)
    {
        clockCycles = 0f;
        if (activationKind == ActivationKind.KillBonus && playerId == sourceId)
        {
            return false;
        }
        if (LevelOf(playerId) >= MaxLevel())
        {
            return false;
        }
        float perUnit;
        if (!_cyclesPerUnit.TryGetValue(activationKind, out perUnit))
        {
            return false;
        }
        clockCycles = perUnit * count;
        return true;
    }

    public float ClockCyclesOfMachine(int machineId)
    {
        float cycles;
        return _clockCycles.TryGetValue(machineId, out cycles) ? cycles : 0f;
    }

    public void ChangeBlockMachineBasedOnTeams(int machineId, float clockCycles, bool reset)
    {
        uint previousLevel = LevelOf(machineId);
        uint maxLevel = MaxLevel();
        float cycles = Math.Max(0f, clockCycles);
        uint level = (uint)Math.Min(maxLevel, Math.Floor(cycles / CyclesPerLevel));
        _clockCycles[machineId] = cycles;
        _levels[machineId] = level;
        if (reset)
        {
            _reset?.Invoke(machineId, level);
        }
        else if (level > previousLevel)
        {
            _levelUp?.Invoke(machineId, level);
        }
        float progress = level >= maxLevel ? CyclesPerLevel : cycles - level * CyclesPerLevel;
        _energyChanged?.Invoke(machineId, cycles, progress, CyclesPerLevel);
    }

    public void AddLevelUpListener(Action<int, uint> listener)
    {
        _levelUp += listener;
    }

    public void RemoveLevelUpListener(Action<int, uint> listener)
    {
        _levelUp -= listener;
    }

    public void AddEnergyChangedListener(Action<int, float, float, float> listener)
    {
        _energyChanged += listener;
    }

    public void RemoveEnergyChangedListener(Action<int, float, float, float> listener)
    {
        _energyChanged -= listener;
    }

    public void AddResetListener(Action<int, uint> listener)
    {
        _reset += listener;
    }

    public void RemoveResetListener(Action<int, uint> listener)
    {
        _reset -= listener;
    }

    private uint LevelOf(int machineId)
    {
        uint level;
        return _levels.TryGetValue(machineId, out level) ? level : 0u;
    }

    private static uint MaxLevel()
    {
        return GameCache.overclockerLevels != null ? (uint)GameCache.overclockerLevels.Count : uint.MaxValue;
    }
}
