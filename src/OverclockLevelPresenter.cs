/*
 * Drives the overclock level view for the local player. The view is stored when added, switched to
 * active mode and hidden. It is shown when GameEvents fires, and status events hide or show it.
 * Handlers are registered once dependencies are injected and removed when the framework is
 * destroyed. Clock events only reach the view when their hash matches a valid local Player target.
 */
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;

sealed class OverclockLevelPresenter : IDependencyInjectable, IHandleOverclockLevelView, IWaitForFrameworkDestruction
{
    Simulation.OverclockLevelView _overclockLevelView;
    
    [Inject]
    public ClockCalculator OverclockEvents { private get; set; }

    [Inject]
    public ITargetRegistry TargetFilter { private get; set; }

    [Inject]
    public FrameworkEvents GameEvents { private get; set; }

    [Inject]
    public TargetBehaviour ViewEvents { private get; set; }
    
    public void OnViewAdded(Simulation.OverclockLevelView view)
    {
        _overclockLevelView = view;
        // The view starts hidden and waits for EnableUI.
        _overclockLevelView.SwitchToActiveMode();
        ((Component) _overclockLevelView).gameObject.SetActive(false);
    }

    public void OnViewRemoved(Simulation.OverclockLevelView view)
    {
        // The handlers below check this null so they can skip a removed view.
        _overclockLevelView = null;
    }

    public void OnDependenciesInjected()
    {
        OverclockEvents.AddLevelUpListener(LevelUpOverclockLevel);
        OverclockEvents.AddEnergyChangedListener(UpdateSpeedometer);
        OverclockEvents.AddResetListener(ResetOverClockLevel);

        GameEvents.AddListener(EnableUI);
        ViewEvents.AddStatusListener(DisableUI);
    }

    public void OnFrameworkDestroyed()
    {
        OverclockEvents.RemoveLevelUpListener(LevelUpOverclockLevel);
        OverclockEvents.RemoveEnergyChangedListener(UpdateSpeedometer);
        OverclockEvents.RemoveResetListener(ResetOverClockLevel);

        GameEvents.RemoveListener(EnableUI);
        ViewEvents.RemoveStatusListener(DisableUI);
    }

    void EnableUI()
    {
        if (_overclockLevelView == null)
            return;
        ((Component) _overclockLevelView).gameObject.SetActive(true);
    }

    void DisableUI(int stateId, bool disabled)
    {
        if (_overclockLevelView == null)
            return;
        ((Component) _overclockLevelView).gameObject.SetActive(!disabled);
    }

    void UpdateSpeedometer(int hash, float newValue, float delta, float maxEnergy)
    {
        if (_overclockLevelView != null && TargetFilter.IsValidLocal(TargetType.Player, hash))
            _overclockLevelView.UpdateClockCycles(Mathf.FloorToInt(delta), maxEnergy);
    }

    void LevelUpOverclockLevel(int hash, uint overclocklevel)
    {
        // This handler has no null check for the view, unlike UpdateSpeedometer.
        if (TargetFilter.IsValidLocal(TargetType.Player, hash))
            _overclockLevelView.LevelUp(overclocklevel);
    }
    
    void ResetOverClockLevel(int hash, uint overclocklevel)
    {
        if (TargetFilter.IsValidLocal(TargetType.Player, hash))
            _overclockLevelView.Reset(overclocklevel);
    }
}
