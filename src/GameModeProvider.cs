using System;
using System.Collections;
using Svelto.Tasks;
using UnityEngine.SceneManagement;

internal sealed class GameModeProvider : IDispatchWorldSwitching
{
    private static WorldSwitchMode _currentWorld;
    private static WorldSwitchMode _switchingTo;
    private static WorldSwitchMode _switchingFrom;
    private static LevelLaunchData _launchData;

    private readonly ParallelTaskCollection _onWorldIsSwitching = new ParallelTaskCollection();

    public event Action<WorldSwitchMode> OnWorldJustSwitched;

    public event Action OnStopMenu;

    public ParallelTaskCollection OnWorldIsSwitching
    {
        get { return _onWorldIsSwitching; }
    }

    public WorldSwitchMode CurrentWorld
    {
        get { return _currentWorld; }
    }

    public WorldSwitchMode SwitchingTo
    {
        get { return _switchingTo; }
    }

    public WorldSwitchMode SwitchingFrom
    {
        get { return _switchingFrom; }
    }

    public bool SwitchingToSimulation
    {
        get { return IsSimulation(_switchingTo); }
    }

    public bool SwitchingFromSimulation
    {
        get { return IsSimulation(_switchingFrom); }
    }

    public static GameModeType sin()
    {
        return _launchData != null ? _launchData.GetGameMode() : default(GameModeType);
    }

    public static GameModeType GetCurrentGameMode()
    {
        return sin();
    }

    public static GameModeType GetModeType()
    {
        return sin();
    }

    public static bool IsAimLocked()
    {
        return IsSimulation(_currentWorld);
    }

    public static void SetLaunchData(LevelLaunchData launchData)
    {
        _launchData = launchData;
    }

    public string GetCurrentMode()
    {
        return _launchData != null ? _launchData.GetName() : null;
    }

    public void SwitchWorld()
    {
        _currentWorld = _switchingTo;
        if (OnWorldJustSwitched != null)
        {
            OnWorldJustSwitched(_currentWorld);
        }
    }

    public void SwitchToSimulation(LevelLaunchData launchData)
    {
        SetLaunchData(launchData);
        BeginSwitch(launchData.GetGameMode() == GameModeType.PraticeMode ? WorldSwitchMode.SimulationSP : WorldSwitchMode.SimulationMP);
    }

    public void SwitchToBuildMode(bool wasPlayerInitiated)
    {
        BeginSwitch(default(WorldSwitchMode));
    }

    public void SwitchToMenu(bool fromBuildMode)
    {
        _switchingFrom = _currentWorld;
        _switchingTo = WorldSwitchMode.Mothership;
        SwitchWorld();
    }

    private void BeginSwitch(WorldSwitchMode target)
    {
        _switchingFrom = _currentWorld;
        _switchingTo = target;
        if (!IsSimulation(_currentWorld) && OnStopMenu != null)
        {
            OnStopMenu();
        }
        TaskRunner.Instance.Run(RunSwitch());
    }

    private IEnumerator RunSwitch()
    {
        yield return _onWorldIsSwitching;
        _currentWorld = _switchingTo;
        SceneManager.LoadScene((IsSimulation(_switchingTo) ? _switchingTo : WorldSwitchMode.Mothership).ToString());
    }

    private static bool IsSimulation(WorldSwitchMode world)
    {
        return world == WorldSwitchMode.SimulationMP || world == WorldSwitchMode.SimulationSP;
    }
}
