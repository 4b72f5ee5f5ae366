/*
 * Reports world switches to MachineSetup tracking. After injection it subscribes to the provider's
 * OnWorldJustSwitched event, and it unsubscribes when the framework is destroyed. Each switch
 * immediately tracks entering the mothership or a level, and in multiplayer simulation also tracks
 * each movement category of the signed-in user. It also adds a one-shot enumerator to the
 * provider's OnWorldIsSwitching list. When run, that enumerator tracks a switch into simulation,
 * or leaving a level with its minutes, result and gwc call.
 */
using Svelto.Context;
using Svelto.IoC;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal sealed class WorldSwitchTracker : IDependencyInjectable, IWaitForFrameworkDestruction
{
  private GameModeProvider worldManager;
  private GameStateService sessionProvider;
  private GameTimer sessionTimer;
  private PlayerRosterService userRegistry;

  void IDependencyInjectable.OnDependenciesInjected()
  {
    this.WorldManager.OnWorldJustSwitched += new Action<WorldSwitchMode>(this.OnWorldJustSwitched);
  }

  void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
  {
    // A new delegate for the same target and method equals the one added, so -= removes the
    // subscription made at injection.
    this.WorldManager.OnWorldJustSwitched -= new Action<WorldSwitchMode>(this.OnWorldJustSwitched);
  }

  [Inject]
  internal GameModeProvider WorldManager
  {
    private get
    {
      return this.worldManager;
    }
    set
    {
      this.worldManager = value;
    }
  }

  [Inject]
  internal GameStateService SessionProvider
  {
    private get
    {
      return this.sessionProvider;
    }
    set
    {
      this.sessionProvider = value;
    }
  }

  [Inject]
  internal GameTimer SessionTimer
  {
    private get
    {
      return this.sessionTimer;
    }
    set
    {
      this.sessionTimer = value;
    }
  }

  [Inject]
  internal PlayerRosterService UserRegistry
  {
    private get
    {
      return this.userRegistry;
    }
    set
    {
      this.userRegistry = value;
    }
  }

  [System.Diagnostics.DebuggerHidden]
  private IEnumerator LogSwitchAnalytics()
  {
    WorldSwitchTracker.SwitchAnalyticsEnumerator enumerator = new WorldSwitchTracker.SwitchAnalyticsEnumerator();
    enumerator.owner = this;
    return (IEnumerator) enumerator;
  }

  private void OnWorldJustSwitched(WorldSwitchMode mode)
  {
    // A fresh enumerator is queued on every switch. Each one does its work on its first MoveNext.
    this.WorldManager.OnWorldIsSwitching.Add(this.LogSwitchAnalytics());
    // The default mode is handled the same as Mothership.
    if (mode == default(WorldSwitchMode) || WorldSwitchMode.Mothership == mode)
    {
      MachineSetup.TrackEnteredMothership();
      this.LogDebug(StringResolver.ResolveString(1518546410));
    }
    else
    {
      MachineSetup.TrackEnteredLevel(Application.loadedLevelName);
      this.LogDebug(StringResolver.ResolveString(1518546380) + Application.loadedLevelName);
      if (mode == WorldSwitchMode.SimulationMP)
      {
        // The current user's record is looked up by username, and each of its movement categories
        // is tracked by its ToString text.
        Svelto.DataStructures.FasterList<MovementCategory> categories = this.UserRegistry.GetRecordsByName()[Authentication.User.Instance().Username].movementCategoryList;
        for (int index = 0; index < categories.Count; ++index)
        {
          MovementCategory category = categories[index];
          MachineSetup.TrackMovementCategory(category.ToString());
          this.LogDebug(StringResolver.ResolveString(1518546336) + category.ToString());
        }
      }
    }
  }

  private void LogDebug(string message)
  {
  }

  /// <summary>
  /// A hand-built one-shot enumerator. MoveNext does all the work on the first call and returns
  /// false, so it never yields a value.
  /// </summary>
  private sealed class SwitchAnalyticsEnumerator : IEnumerator, IDisposable, IEnumerator<object>
  {
    internal int mpMinutes;
    internal int minutes;
    internal int state;
    internal object current;
    internal WorldSwitchTracker owner;

    [System.Diagnostics.DebuggerHidden]
    object IEnumerator<object>.Current
    {
      get
      {
        return this.current;
      }
    }

    [System.Diagnostics.DebuggerHidden]
    object IEnumerator.Current
    {
      get
      {
        return this.current;
      }
    }

    public bool MoveNext()
    {
      // State is set to -1 before the check, so any second MoveNext returns false at once without
      // tracking again.
      int num = this.state;
      this.state = -1;
      if (num != 0)
        return false;
      if (this.owner.WorldManager.SwitchingToSimulation)
      {
        MachineSetup.TrackSwitchingToSimulation();
        this.owner.LogDebug(StringResolver.ResolveString(1518546061));
      }
      else if (this.owner.WorldManager.SwitchingFromSimulation)
      {
        MachineSetup.TrackLeavingLevel(Application.loadedLevelName);
        this.owner.LogDebug(StringResolver.ResolveString(1518546021) + Application.loadedLevelName);
        // For multiplayer, the timer is stopped and minutes tracked only when the game has
        // finished, but the result code is tracked either way.
        if (this.owner.WorldManager.SwitchingFrom == WorldSwitchMode.SimulationMP)
        {
          if (this.owner.SessionProvider.HasFinishedGame())
          {
            this.owner.SessionTimer.Stop();
            // TotalMinutes is truncated by the int cast; for example, 12.9 minutes is reported as
            // 12.
            this.mpMinutes = (int) (DateTime.Now - this.owner.SessionTimer.GetStartTime()).TotalMinutes;
            MachineSetup.TrackSessionMinutes(GameModeProvider.sin().ToString(), this.mpMinutes);
            this.owner.LogDebug(StringResolver.ResolveString(1518546014) + GameModeProvider.sin().ToString() + StringResolver.ResolveString(1518545967) + (object) this.mpMinutes);
            MachineSetup.gwc(GameModeProvider.sin().ToString());
          }
          MachineSetup.TrackGameResult(GameModeProvider.sin().ToString(), this.owner.SessionProvider.GetResultCode());
          this.owner.LogDebug(StringResolver.ResolveString(1518545922) + GameModeProvider.sin().ToString() + StringResolver.ResolveString(1518588830) + this.owner.SessionProvider.GetResultCode());
        }
        else
        {
          // Outside multiplayer, gwc runs before the timer stops, and the minutes are always
          // tracked.
          MachineSetup.gwc(GameModeProvider.sin().ToString());
          this.owner.SessionTimer.Stop();
          this.minutes = (int) (DateTime.Now - this.owner.SessionTimer.GetStartTime()).TotalMinutes;
          MachineSetup.TrackSessionMinutes(GameModeProvider.sin().ToString(), this.minutes);
          this.owner.LogDebug(StringResolver.ResolveString(1518546014) + GameModeProvider.sin().ToString() + StringResolver.ResolveString(1518545967) + (object) this.minutes);
        }
      }
      return false;
    }

    [System.Diagnostics.DebuggerHidden]
    public void Dispose()
    {
      this.state = -1;
    }

    [System.Diagnostics.DebuggerHidden]
    public void Reset()
    {
      // Reset is not supported; a new enumerator must be created for each run.
      throw new NotSupportedException();
    }
  }
}
