/*
 * Connects the league GUI screen to league data. Its injected IServiceRequestFactory creates a
 * CubeStatusRequest, and the answer is routed into OnLeagueDataReceived. That method pushes
 * league, stars and the has-played flag into the LeagueScreen and marks the component ready. The
 * failure handler also marks it ready, so readiness does not mean data arrived. SetScreen must be
 * called before IsActive, GetOpenResult, Hide or a data callback, since each of these uses the
 * screen without a null check.
 */
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using System;

internal sealed class LeagueScreenComponent : GuiScreenBase, IComponent
{
  private uint league;
  private uint stars;
  private bool hasPlayed;
  private LeagueScreen screen;
  private GameStateStore gameData;
  private IServiceRequestFactory requestFactory;
  private bool ready;

  /// <summary>
  /// Starts not ready. Readiness turns true only after RequestLeagueData gets a success or failure
  /// answer.
  /// </summary>
  public LeagueScreenComponent()
  {
    this.SetReady(false);
  }

  [Inject]
  public GameStateStore GameData
  {
    private get
    {
      return this.gameData;
    }
    set
    {
      this.gameData = value;
    }
  }

  [Inject]
  public IServiceRequestFactory RequestFactory
  {
    private get
    {
      return this.requestFactory;
    }
    set
    {
      this.requestFactory = value;
    }
  }

  public bool IsReady()
  {
    return this.ready;
  }

  public void SetReady(bool value)
  {
    this.ready = value;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public GuiScreens GetScreenType()
  {
    return GuiScreens.LeagueScreen;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public TopBarStyle GetTopBarStyle()
  {
    return TopBarStyle.FullScreenInterface;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public ShortCutMode GetShortCutMode()
  {
    return ShortCutMode.OnlyGUINoSwitching;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public bool HasBackground()
  {
    return true;
  }

  [System.Runtime.CompilerServices.SpecialName]
  public bool RequiresCursorUnlock()
  {
    return false;
  }

  public void EnableBackground(bool enable)
  {
  }

  public bool IsActive()
  {
    return this.screen.IsActive();
  }

  /// <summary>
  /// Opening means showing the screen. The returned result is the default value.
  /// </summary>
  public ScreenOpenResult GetOpenResult()
  {
    this.screen.Show();
    return default(ScreenOpenResult);
  }

  public bool Hide()
  {
    this.screen.Hide();
    return true;
  }

  public void RequestLeagueData()
  {
    CubeStatusRequest request = this.RequestFactory.Create<CubeStatusRequest>();
    request.MarkCancelled();
    // Success fills the screen through OnLeagueDataReceived. Failure only sets ready, leaving the
    // screen without league values.
    request.SetAnswer(new ServiceAnswer<TimedSlot>(new Action<TimedSlot>(this.OnLeagueDataReceived), new Action<ServiceBehaviour>(behaviour => this.SetReady(true))));
    request.Execute();
  }

  public void SetScreen(LeagueScreen leagueScreen)
  {
    this.screen = leagueScreen;
  }

  /// <summary>
  /// The slot's start value is used as the league, its end value as the stars and its enabled flag
  /// as has-played.
  /// </summary>
  private void OnLeagueDataReceived(TimedSlot result)
  {
    this.league = result.GetStart();
    this.stars = result.GetEnd();
    this.hasPlayed = result.IsEnabled();
    this.screen.SetLeague(this.league);
    this.screen.SetStars(this.stars);
    this.screen.SetHasPlayed(this.hasPlayed);
    this.SetReady(true);
    // Stars are tracked only for players who have played. Both uint values are cast to int for
    // MachineSetup.
    if (!this.hasPlayed)
      return;
    MachineSetup.TrackLeagueStars((int) this.league, (int) this.stars);
  }
}
