/*
 * Computes the player's progress toward the next level from three injected sources: the current
 * level, the per-level point thresholds and the total RP. Each source's load callback records its
 * value and retries the computation, so the first progress is published once the last of the three
 * arrives. UpdatePlayerXP later adds RP from XP deltas, can raise the level, and notifies the
 * change subscribers.
 */
using System;
using System.Collections.Generic;
using Svelto.IoC;
using UnityEngine;

internal sealed class PlayerLevelAdvancement : IDependencyInjectable, IPlayerLevelAdvancementController
{
    [Inject] public IPlayerLevelData LevelDataSource { private get; set; }
    [Inject] public IPlayerLevel PlayerLevelSource { private get; set; }
    [Inject] public ITotalRPEarned TotalRpSource { private get; set; }

    // Level progress loaded is for initialization load XP progress bars
    // Level progress changed is for every time level progress should be updated
    private Action<float> _onPlayerLevelProgressLoaded; 
    private Action<float> _onPlayerLevelProgressChanged;

    private uint _currentLevel;
    private IList<LevelUpData> _levelDatas;

    private uint _totalRP;
    private float _playerLevelProgress;
    private uint _lastPlayerXP;

    /// <summary>
    /// A no-op default lets the loaded delegate be invoked even when no subscriber has been added.
    /// </summary>
    private static System.Action<float> _onLevelProgressLoadedDefaultHandler = LevelProgressLoadedDefaultHandler;

    public PlayerLevelAdvancement()
    {
        _onPlayerLevelProgressLoaded   = _onLevelProgressLoadedDefaultHandler;
        _onPlayerLevelProgressChanged  = (float val) => { return; };
        // MaxValue marks each value as not yet loaded; UpdateXPProgressForLoadedEvents waits until
        // all are replaced.
        _currentLevel                  = uint.MaxValue;
        _totalRP                       = uint.MaxValue;
        _playerLevelProgress           = float.MaxValue;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        PlayerLevelSource.OnPlayerLevelChanged(delegate(uint level)
        {
            _currentLevel = level;
            UpdateXPProgressForLoadedEvents();
        });

        LevelDataSource.OnLevelDataLoaded(new System.Action<IList<LevelUpData>>(delegate(IList<LevelUpData> update)
        {
            this._levelDatas = update;
            UpdateXPProgressForLoadedEvents();
        }));

        TotalRpSource.OnTotalRPEarnedLoaded(TotalRPLoadedHandler);
        TotalRpSource.OnTotalRPEarnedChanged(TotalRPLoadedHandler);
    }

    public void OnPlayerLevelProgressLoaded(Action<float> action)
    {
        // Once progress exists, a late subscriber is called right away with the cached value
        // instead of being queued.
        if (_playerLevelProgress != float.MaxValue)
            action(_playerLevelProgress);
        else
            _onPlayerLevelProgressLoaded += action;
    }

    public void OnPlayerLevelProgressChanged(Action<float> action)
    {
        _onPlayerLevelProgressChanged  += action;
    }

    public void RemovePlayerLevelProgressLoaded(Action<float> action)
    {
        _onPlayerLevelProgressLoaded -= action;
    }

    public void RemovePlayerLevelProgressChanged(Action<float> action)
    {
        _onPlayerLevelProgressChanged -= action;
    }

    public void UpdatePlayerXP(uint playerXP)
    {
        // The increase is measured from the previous call; _lastPlayerXP starts at 0, so the first
        // call counts the whole XP value.
        uint newRP = playerXP - _lastPlayerXP;

        _totalRP += newRP;
        TotalRpSource.ChangeTotalRPEarned((int) newRP);

        // This indexes _levelDatas, so it relies on level data having been loaded first.
        UpdatePlayerLevelUsingTotalRP();
        _onPlayerLevelProgressChanged(CalculateLevelProgress());

        _lastPlayerXP = playerXP;
    }

    void TotalRPLoadedHandler(uint rp)
    {
        _totalRP = rp;
        UpdateXPProgressForLoadedEvents();
    }

    void UpdateXPProgressForLoadedEvents()
    {
        if (_currentLevel != uint.MaxValue && _levelDatas != null && _totalRP != uint.MaxValue)
            UpdateXpProgressForLevelProgressController();
    }

    void UpdateXpProgressForLevelProgressController()
    {
        // The loaded handlers are not cleared after firing, so every later load event calls them
        // again along with the change handlers.
        CalculateLevelProgress();
        _onPlayerLevelProgressLoaded(_playerLevelProgress);
        _onPlayerLevelProgressChanged(_playerLevelProgress);
    }

    void UpdatePlayerLevelUsingTotalRP()
    {
        // start at end of array
        int i = _levelDatas.Count - 1;

        // search down until totalRP is greater than or equal to the XP needed for that level
        for ( ; _totalRP < _levelDatas[i].minimumPointsForCurrentLevel; --i)
        {}

        // Only an actual level change updates the level source and records the level-up.
        if (_currentLevel != i)
        {
            _currentLevel = (uint) i;
            PlayerLevelSource.SetPlayerLevelAfterLoad(_currentLevel);
            MachineSetup.TrackLevelUp((int)_currentLevel);
        }
    }

    float CalculateLevelProgress()
    {           
        // Only a level with a following entry has a next threshold to interpolate toward.
        if (_currentLevel < _levelDatas.Count - 1)
        {    
            var currentLevelDataMinPoints = _levelDatas[(int) _currentLevel].minimumPointsForCurrentLevel;
            var nextLevelDataMinPoints = _levelDatas[(int) _currentLevel + 1].minimumPointsForCurrentLevel;

            // For minimums 100 and 250 with 175 RP, progress is 75 / 150 = 0.5; the clamp keeps it
            // within 0 to 1.
            _playerLevelProgress = Mathf.Clamp01(((float) (_totalRP - (uint) currentLevelDataMinPoints)) / (nextLevelDataMinPoints - currentLevelDataMinPoints));
        }
        else
            _playerLevelProgress = 1f; // 100% when player is at the highest possible level

        return _playerLevelProgress;
    }

    static void LevelProgressLoadedDefaultHandler(float val) { return; }
}
