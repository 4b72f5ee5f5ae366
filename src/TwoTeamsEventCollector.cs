/*
 * Turns team-mode battle happenings into named game events and sends them through the native game
 * events wrapper. RegisterToEvents asks a service for the team pair. When the pair arrives, the
 * collector subscribes team event, stats and secondary event callbacks for both teams on
 * TeamStatsService. Each callback ends in TriggerTeamEvent, which builds the data string and fires
 * the event. UnregisterFromEvents works the team ids out again from the local player's team, not
 * from the service reply. Tick forwards to the base class only while the running flag is set and
 * the local player and enemies are present.
 */
using System;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class TwoTeamsEventCollector : OWRunTimeDataCollector
{
    private TeamStatsService __m_BattleListHandler;
    private IShop __m_ServiceRequestFactory;

    public TwoTeamsEventCollector()
        : base()
    {
    }

    [Inject]
    internal TeamStatsService ServerEventService
    {
        get
        {
            return __m_BattleListHandler;
        }
        set
        {
            __m_BattleListHandler = value;
        }
    }

    [Inject]
    internal IShop RequestFactory
    {
        get
        {
            return __m_ServiceRequestFactory;
        }
        set
        {
            __m_ServiceRequestFactory = value;
        }
    }

    protected override void RegisterToEvents()
    {
        base.RegisterToEvents();
        this.battleLeftObserver.AddAction(new Action(OnBattleLeft));
        IRequestHandler teamsRequest;
        // The team pair is fetched asynchronously. Team callbacks are subscribed only in
        // OnTeamsReceived, and a service failure shows the error window instead.
        teamsRequest = this.__m_ServiceRequestFactory.Create<IRequestHandler>();
        teamsRequest.SetAnswer(new ServiceAnswer<int[]>(new Action<int[]>(OnTeamsReceived), new Action<ServiceBehaviour>(behaviour => ErrorWindow.ShowServiceErrorWindow(behaviour))));
        teamsRequest.Execute();
    }

    private void OnTeamsReceived(int[] teams)
    {
        // The array must hold at least two entries: the first is treated as the local team and the
        // second as the enemy team.
        this.RegisterTeamCallbacks(teams[0], teams[1]);
    }

    private void OnBattleLeft()
    {
        TriggerTeamEvent(StringResolver.ResolveString(1518558185));
    }

    private void RegisterTeamCallbacks(int myTeam, int enemyTeam)
    {
        this.__m_BattleListHandler.AddTeamEventListener(myTeam, new TeamStatsService.TeamEventCallback(OnMyTeamEvent));
        this.__m_BattleListHandler.AddTeamEventListener(enemyTeam, new TeamStatsService.TeamEventCallback(OnEnemyTeamEvent));
        this.__m_BattleListHandler.AddStatsListener(myTeam, new TeamStatsService.StatsCallback(OnMyBaseStatsChanged));
        this.__m_BattleListHandler.AddStatsListener(enemyTeam, new TeamStatsService.StatsCallback(OnEnemyBaseStatsChanged));
        this.__m_BattleListHandler.AddTeamSecondaryEventListener(myTeam, new TeamStatsService.TeamSecondaryEventCallback(OnMyTeamSecondaryEvent));
        this.__m_BattleListHandler.AddTeamSecondaryEventListener(enemyTeam, new TeamStatsService.TeamSecondaryEventCallback(OnEnemyTeamSecondaryEvent));
    }

    protected override void UnregisterFromEvents()
    {
        base.UnregisterFromEvents();
        this.battleLeftObserver.RemoveAction(new Action(OnBattleLeft));
        // The enemy team is derived as 1 minus the local team, so local team 0 gives enemy 1.
        // These removals match the ids registered in RegisterTeamCallbacks only when the service
        // returned this pair.
        int myTeam = Players.GetLocalPlayerTeam();
        int enemyTeam = 1 - myTeam;
        this.__m_BattleListHandler.RemoveTeamEventListener(myTeam, new TeamStatsService.TeamEventCallback(OnMyTeamEvent));
        this.__m_BattleListHandler.RemoveTeamEventListener(enemyTeam, new TeamStatsService.TeamEventCallback(OnEnemyTeamEvent));
        this.__m_BattleListHandler.RemoveStatsListener(myTeam, new TeamStatsService.StatsCallback(OnMyBaseStatsChanged));
        this.__m_BattleListHandler.RemoveStatsListener(enemyTeam, new TeamStatsService.StatsCallback(OnEnemyBaseStatsChanged));
        this.__m_BattleListHandler.RemoveTeamSecondaryEventListener(myTeam, new TeamStatsService.TeamSecondaryEventCallback(OnMyTeamSecondaryEvent));
        this.__m_BattleListHandler.RemoveTeamSecondaryEventListener(enemyTeam, new TeamStatsService.TeamSecondaryEventCallback(OnEnemyTeamSecondaryEvent));
    }

    public override void Tick(float deltaTime)
    {
        if (!_overwolfRunning)
        {
            return;
        }

        // Both base.Tick and the team-mode update are skipped until the local player is registered
        // and enemies exist.
        if (Players.IsLocalPlayerRegistered() && Players.HasEnemyPlayers())
        {
            base.Tick(deltaTime);
            TwoTeamsModesEvents(deltaTime);
        }
    }

    private void OnEnemyBaseStatsChanged(float amount)
    {
        // Events are throttled: the amount must be at least 3 and the timer at least 5. The timer
        // is then reset to 0, so a second event is skipped until the timer climbs back to 5.
        if (amount >= 3f && _enemyBaseEventsTimer >= 5f)
        {
            TriggerTeamEvent(StringResolver.ResolveString(1518558151));
            _enemyBaseEventsTimer = 0f;
        }
    }

    private void OnMyBaseStatsChanged(float amount)
    {
        if (amount >= 3f && _myBaseEventsTimer >= 5f)
        {
            TriggerTeamEvent(StringResolver.ResolveString(1518558124));
            _myBaseEventsTimer = 0f;
        }
    }

    private void OnEnemyTeamEvent()
    {
        TriggerTeamEvent(StringResolver.ResolveString(1518558094));
    }

    private void OnMyTeamEvent()
    {
        TriggerTeamEvent(StringResolver.ResolveString(1518558062));
    }

    private void OnMyTeamSecondaryEvent()
    {
        TriggerTeamEvent(StringResolver.ResolveString(1518558019));
    }

    private void OnEnemyTeamSecondaryEvent()
    {
        TriggerTeamEvent(StringResolver.ResolveString(1518558010));
    }

    private void TriggerTeamEvent(string eventName)
    {
        // The values, including the current shield time, are built before the database check, so
        // they are computed even when the event is then dropped.
        string[] values = new string[] { StringResolver.ResolveString(1518544394), StringResolver.ResolveString(1518544840), Shields.GetRemainingTime().ToString(), StringResolver.ResolveString(1518544826) };
        if (!_databaseOpened)
        {
            return;
        }

        // _builder is a shared static StringBuilder, so it is cleared first. The values are then
        // appended with no separator between them.
        OWRunTimeDataCollector._builder.Length = 0;
        for (int i = 0; i < values.Length; i++)
        {
            OWRunTimeDataCollector._builder.Append(values[i]);
        }

        OWGameEvents.OwGameEventsDllWrapper.OwGameEvent gameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
        gameEvent.SetName(GameObjectResolver.EscapeString(eventName));
        gameEvent.SetData(GameObjectResolver.EscapeString(OWRunTimeDataCollector._builder.ToString()));
        OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(Scheduler.GetNativeHandle(), ref gameEvent);
    }
}
