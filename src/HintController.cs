/*
 * Chooses which gameplay hint to show on the base screen and tracks which hints are finished.
 * Initialize copies the hint list and asks the service layer for saved completion flags; the
 * answer fills _completedHints, _maxPriority and the first countdown, and Tick does nothing until
 * it arrives. Tick runs the countdown down, and DisplayNextHint scans priorities from 0 upward
 * while rotating through the hints. Game code reports events through DispatchActionOccured, which
 * activates, pauses or completes hints, and each completion is saved back as a byte array.
 */
using System.Collections.Generic;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using UnityEngine;

sealed class HintController : IDependencyInjectable, ITickable
{
    public List<Hint>           Hints;
    public HintSystemWidget     HintWidget;

    private HintTracker         _hintHelper;
    /// <summary>
    /// Index of the hint last shown and the rotating cursor of the scan; -1 makes the first scan
    /// start at index 0.
    /// </summary>
    private int                 _displayHint = -1;
    private int                 _maxPriority;
    private float               _hintShowTime;
    /// <summary>
    /// One byte per hint: 0 means not completed and any other value means completed. Padded to
    /// Hints.Count when loaded.
    /// </summary>
    private List<byte>          _completedHints;
    private bool                _hintsLoaded;
    /// <summary>
    /// Seconds left before the next display attempt; reset after each display to the delay plus the
    /// widget's display time.
    /// </summary>
    private float               _timeForNextHint;

	void IDependencyInjectable.OnDependenciesInjected () 
	{
		// Any screen change away from the base screen hides a hint that is on show.
		Session.ScreenChanged += () =>
		{
			if ( !Session.IsAtBaseScreen () &&
				( HintWidget != null && HintWidget.ShowingHint ) )
			{
				HintWidget.HideHint ();
			}
		};
	}

    public void Tick(float deltaTime)
    {
        // Nothing runs until the saved flags have loaded, because the scan indexes
        // _completedHints.
        if (_hintsLoaded == false || HintWidget == null || Hints == null || Hints.Count == 0)
            return;

		if ( !Session.IsAtBaseScreen() )
			return;

        // The countdown only falls while the base screen is up, so time on other screens does not
        // count toward the next hint.
        _timeForNextHint -= deltaTime;

        if (_timeForNextHint <= 0)
        {
            DisplayNextHint();
        }
    }

    [Inject]
    public GuiControllerBase Session { get; private set; }

    [Inject]
    public Svelto.DataStructures.WeakReference<IEntitySystemContext> Context { private get; set; }

    [Inject]
    public IServiceRequestFactory Requests { get; private set; }

    [Inject]
    public TopBarGuiScreen Clock { get; private set; }

    [Inject]
    public IDispatchWorldSwitching WorldMode { get; private set; }

    public void DispatchActionOccured(HintType hintType)
    {
        for (int i = 0; i < Hints.Count; i++)
        {
			DispatchActionOccured(hintType, i);
        }
    }

	public void DispatchActionOccured(HintType hintType, int hintIndex)
	{
		// Completed hints ignore all events unless they are NeverDisable.
		if ( _completedHints[hintIndex] != 0 && !Hints[hintIndex].NeverDisable )
			return;

		if ( Hints[hintIndex].DisplayAfterEvent == hintType )
		{
			// A matching DisplayAfterEvent activates an inactive hint, or refreshes an active one
			// when its non-negative wait is shorter than the time left. For example, with 10
			// seconds left and a wait of 3, the countdown drops to 3, but only if the hint may
			// show in the current world mode.
			if ( !Hints[hintIndex].IsActive || ( Hints[hintIndex].InitialWaitAfterBecomingAvailable >= 0f && Hints[hintIndex].InitialWaitAfterBecomingAvailable < _timeForNextHint ) )
			{
				Hints[hintIndex].IsActive = true;
				if ( WorldSwitchMatchesViewMode(hintIndex) && ( Hints[hintIndex].InitialWaitAfterBecomingAvailable >= 0f ) )
					_timeForNextHint = Hints[hintIndex].InitialWaitAfterBecomingAvailable;
			}
		}

		// HintType.Nothing can activate hints but never completes or pauses them.
		if ( hintType == HintType.Nothing )
			return;

		if ( Hints[hintIndex].IsActive == false )
			return;

		if ( WorldSwitchMatchesViewMode(hintIndex) == false )
			return;

		// Completion is checked before pause, so when both events are the same the hint completes.
		// A NeverDisable hint is never flagged or saved and stays active.
		if ( Hints[hintIndex].DisplayUntilEvent == hintType )
		{
			if ( _displayHint == hintIndex && Hints[hintIndex].HideImmediatleyAfterCompleted )
			{
				HintWidget.HideHint();
			}
			if ( !Hints[hintIndex].NeverDisable )
			{
				_completedHints [hintIndex] = ( byte ) 1;
				SaveCompletedHints();
			}
		}
		else if (Hints[hintIndex].PauseAfterEvent == hintType )
		{
			if ( _displayHint == hintIndex && Hints[hintIndex].HideImmediatleyAfterCompleted )
			{
				HintWidget.HideHint();
			}
			// Pausing only clears IsActive; the hint's DisplayAfterEvent can activate it again
			// later.
			Hints [hintIndex].IsActive = false;
		}
	}

    /// <summary>
    /// True if any hint of this type is still usable, meaning not completed or marked NeverDisable.
    /// </summary>
    public bool HasAvailableHint(HintType hintType)
    {
        for (int i = 0; i < Hints.Count; i++)
        {
            if (Hints[i].IsOfType(hintType))
            {
                if (_completedHints[i] == 0 || Hints[i].NeverDisable)
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// False while any usable hint still waits on this event: an inactive hint of this type, an
    /// active hint completed by it, or an active pausable hint activated by it.
    /// </summary>
    public bool AreHintsClearOf(HintType hintType)
    {
        for (int i = 0; i < Hints.Count; i++)
        {
            if (_completedHints[i] == 0 || Hints[i].NeverDisable)
            {
                if (Hints[i].IsActive == false)
                {
                    if (Hints[i].IsOfType(hintType))
                        return false;
                }
                else
                {
                    if (Hints[i].DisplayUntilEvent == hintType)
                        return false;
                    if (Hints[i].PauseAfterEvent != HintType.Nothing && Hints[i].DisplayAfterEvent == hintType)
                        return false;
                }
            }
        }
        return true;
    }

    public void Initialize(List<Hint> hints, float delayBetweenHints)
    {
        // A list already assigned to the public field is kept, and the argument is ignored.
        if (Hints == null)
            Hints = new List<Hint>(hints);

        _hintShowTime = delayBetweenHints;

        // Loading is asynchronous; Tick stays idle until the answer sets _hintsLoaded.
        LoadCompletedHints();
    }

    void DisplayNextHint()
    {
        int p = 0;
        bool hintFound = false;
        // Priority 0 is tried first. Since the test is Priority <= p, a pass at p also accepts
        // lower-numbered hints, and the first pass that finds one wins.
        while (!hintFound && p <= _maxPriority)
        {
            hintFound = DisplayNextHint(p);
            ++p;
        }
        if (!hintFound)
            return;

        // The inner scan leaves _displayHint on the chosen index.
        HintWidget.ShowHint(Hints[_displayHint]);

        _hintHelper.RegisterNewHint(_displayHint);
        // For example, a delay of 30 seconds and a display time of 8 gives 38 seconds until the
        // next attempt.
        _timeForNextHint = _hintShowTime + HintWidget.HintDuration;
        Hints[_displayHint].TimeLastDisplayed = Time.time;
    }

    bool DisplayNextHint(int priority)
    {
        int count = Hints.Count;
        // The cursor advances once per step and wraps, starting after the last hint shown, so
        // hints of equal priority take turns. A failed pass makes a full lap and ends where it
        // began.
        for (int i = 0; i < count; i++)
        {
            _displayHint++;
            if (_displayHint >= count)
                _displayHint = 0;
            try
            {
				if ( Hints[_displayHint].IsActive && Hints[_displayHint].Priority <= priority && WorldSwitchMatchesViewMode(_displayHint))
                {
                    if ( _completedHints[_displayHint] == 0 || Hints[_displayHint].NeverDisable )
                    {
						// A negative reshow time lets the hint show whenever it is eligible;
						// otherwise more than that many seconds must have passed since it was last
						// shown.
						if ( Hints[_displayHint].IndividualReshowTime < 0 )
							return true;

						float timeDisplayed = Time.time - Hints[_displayHint].TimeLastDisplayed;
                        if (timeDisplayed > Hints[_displayHint].IndividualReshowTime)
                        {
							return true;
                        }
                    }
                }
            }
            catch
            {
                // An exception while checking this index is logged, and the scan moves on to the
                // next index.
                Utility.Console.Log("No _hint at index " + _displayHint);
            }
        }
        return false;
    }

	bool WorldSwitchMatchesViewMode(int hintIndex)
	{
		// Mothership maps to ShowInDropship; any world mode not listed here shows no hints.
		if ( WorldMode.CurrentWorld == WorldSwitchMode.Mothership )
		{
			return Hints[hintIndex].ShowInDropship;
		}
		else if ( WorldMode.CurrentWorld == WorldSwitchMode.SimulationMP )
		{
			return Hints[hintIndex].ShowInMultiplayer;
		}
		else if ( WorldMode.CurrentWorld == WorldSwitchMode.SimulationSP )
		{
			return Hints[hintIndex].ShowInSingleplayer;
		}
		return false;
	}

    void LoadCompletedHints()
    {
        var request = Requests.Create<LoadHintFlagsRequest>().SetAnswer(new ServiceAnswer<List<byte>>((x) =>
        {
            _hintsLoaded = true;
            _completedHints = x;

            // Pads with zero bytes so every hint has a flag; for example, 5 saved flags for 8
            // hints gains three zeros, meaning not completed.
            if (_completedHints.Count < Hints.Count)
            {
                _completedHints.AddRange(new byte[Hints.Count - _completedHints.Count]);
            }

            if (Hints != null)
            {
                for (int i = 0; i < Hints.Count; ++i)
                {
                    // _maxPriority only grows, so it keeps the highest priority seen across loads.
                    _maxPriority = Mathf.Max(_maxPriority, Hints[i].Priority);
                }

                _timeForNextHint = _hintShowTime;
                // The tracker is created and added to the context only once, even if flags load
                // again.
                if (_hintHelper == null)
                {
                    _hintHelper = new HintTracker();
                    Context.Target.AddComponent(_hintHelper);
                }
            }
        }));

        request.Execute();
    }

    void SaveCompletedHints()
    {
        // The whole flag list is sent each time, not only the flag that changed.
        var request = Requests.Create<SaveHintFlagsRequest, byte[]>(_completedHints.ToArray());

        request.Execute();
    }
}
