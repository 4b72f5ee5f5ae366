/*
 * Tracks the CPU total of placed cubes and the CPU limits for the player's level, and pushes both
 * to listeners. After framework initialization it listens for level changes, loaded level-up data,
 * and cube additions and removals. The limits are computed only once both a level and the level
 * data have arrived, in either order. Range listeners added after that point are called at once
 * with the current limits, while rating listeners hear only later changes.
 */
using System;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Context;
using System.Linq;
using System.Collections.Generic;

sealed class CpuPowerTracker : CpuBudgetSource, IWaitForFrameworkInitialization
{
    public CpuPowerTracker()
    {
        // uint.MaxValue marks the level as not yet known. The limits start at 2147483647 until
        // SetCPULimitData replaces them.
        _currentLevelUpLevel = uint.MaxValue;
        _cubeListMaxCPUForLevel = int.MaxValue;
        _cubeListMaxCPUAmountForMothership = int.MaxValue;

        // Binding both events to empty handlers means raising them never meets a null delegate,
        // even when no listener is attached.
        _onCPULimitDataChanged = OnCPULimitDataChanged;
        _onCPUValueDataChanged = OnCPUValueDataChanged;
    }

    event Action<uint, uint> _onCPULimitDataChanged;
    event Action<uint> _onCPUValueDataChanged;

    void IWaitForFrameworkInitialization.OnFrameworkInitialized()
    {
        PlayerLevel.OnPlayerLevelChanged(OnPlayerLevelChanged);
        PlayerLevelData.OnLevelDataLoaded(delegate(IList<LevelUpData> data) 
        {
            _levelUpData = data;
            SetCPULimitData();
        });

        // Each placed cube adds its type's CPU rating to the running total, and removal subtracts
        // it. The new total is pushed out each time, and a null cube changes nothing.
        CubeEvents.AddCubeAddedListener(delegate (Byte3 grid, PlacedObject cube) 
        {
            if (cube != null)
            {
                var cubeType = cube.GetOwner().GetDefinition().cubeType;
                _cubeListCurrentCPU += CubeList.GetCubeCPURating(cubeType);
                _onCPUValueDataChanged(_cubeListCurrentCPU);
            }
        });
        CubeEvents.AddCubeRemovedListener(delegate (Byte3 grid, PlacedObject cube) 
        {
            if (cube != null)
            {
                var cubeType = cube.GetOwner().GetDefinition().cubeType;
                _cubeListCurrentCPU -= CubeList.GetCubeCPURating(cubeType);
                _onCPUValueDataChanged(_cubeListCurrentCPU);
            }
        });
    }

    public void AddCpuRangeListener(Action<uint, uint> listener)
    {
        _onCPULimitDataChanged += listener;
        // Limits are replayed only after SetCPULimitData has run, so a late listener never
        // receives the initial values.
        if (_cubeListDataUpdated)
        {
            listener(_cubeListMaxCPUForLevel, _cubeListMaxCPUAmountForMothership);
        }
    }

    public void AddCpuRatingListener(Action<uint> listener)
    {
        _onCPUValueDataChanged += listener;
    }

    public void RemoveCpuRangeListener(Action<uint, uint> listener)
    {
        _onCPULimitDataChanged -= listener;
    }

    public void RemoveCpuRatingListener(Action<uint> listener)
    {
        _onCPUValueDataChanged -= listener;
    }

    void OnPlayerLevelChanged(uint playerLevel)
    {
        _currentLevelUpLevel = playerLevel;
        SetCPULimitData();
    }

    void OnCPULimitDataChanged(uint value, uint max)
    {
        //nothing
    }

    void OnCPUValueDataChanged(uint value)
    {
        //nothing
    }

    void SetCPULimitData()
    {
        // Example: with 5 level entries, level 2 takes entry 2's cpuPower. Level 7 is out of
        // range, so an error is logged and entry 4's value is used. The mothership maximum is
        // always the last entry's cpuPower.
        if (_currentLevelUpLevel != uint.MaxValue && _levelUpData != null)
        {
            _cubeListDataUpdated = true;
            if ((int)_currentLevelUpLevel < _levelUpData.Count)
            {
                _cubeListMaxCPUForLevel = _levelUpData[(int)_currentLevelUpLevel].cpuPower;
            }
            else
            {
                RemoteLogger.LogErrorCached(StringResolver.ResolveString(1518535591), StringResolver.ResolveString(1518535555) + _currentLevelUpLevel.ToString(), null, null);
                _cubeListMaxCPUForLevel = _levelUpData[_levelUpData.Count - 1].cpuPower;
            }
            _cubeListMaxCPUAmountForMothership = _levelUpData[_levelUpData.Count - 1].cpuPower;

            // Both events fire, so listeners see the new limits together with the current total.
            _onCPULimitDataChanged(_cubeListMaxCPUForLevel, _cubeListMaxCPUAmountForMothership);
            _onCPUValueDataChanged(_cubeListCurrentCPU);
        }
    }

    [Inject]
    public IPlayerLevel PlayerLevel {private get; set;}
    [Inject]
    public IPlayerLevelData PlayerLevelData {private get; set;}
    [Inject]
    public BadgeEventSource CubeEvents {private get; set;}
    [Inject]
    public ICubeList CubeList {private get; set;}

    IList<LevelUpData> _levelUpData;
    uint _currentLevelUpLevel;
    uint _cubeListMaxCPUForLevel;
    uint _cubeListMaxCPUAmountForMothership;
    bool _cubeListDataUpdated;
    uint _cubeListCurrentCPU;
}
