/*
 * Gathers combat data during a match from injected event sources and forwards it as named events
 * to a native game-event library through TriggerEvent. Handlers added by RegisterToEvents, which
 * SetBattleLeftObserver calls, either send an event straight away or add per-attacker totals to
 * two nested dictionaries that Tick flushes at most once per DAMAGE_EVENTS_SEND_RATE seconds.
 * TwoTeamsModesEvents is a protected per-frame step that tracks how close local-team players are
 * to enemies and counts down the per-target timers in _healedAtTimeList. Per-player state is
 * shared across these handlers: the near-death set, the attacker-to-target map and the proximity
 * sets. These entries are pruned on kill, on recovery and when a player registers again, and all
 * sending stops once OnDatabaseClosed clears _databaseOpened.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

/// <summary>
/// Tick(float) meets ITickable; the deltaSec it receives drives only the damage flush timer, while
/// TwoTeamsModesEvents takes its own deltaSec from whatever calls it.
/// </summary>
public class OWRunTimeDataCollector : IDependencyInjectable, IWaitForFrameworkDestruction, ITickable, ITickableBase
{
    /// <summary>
    /// Compared with Health.GetHealthPercentage, which the code treats as a 0..1 fraction because
    /// it multiplies that value by 100 before sending it, so 0.25 means below 25 percent; a health
    /// of 0.2 counts as near death and is sent as "20".
    /// </summary>
    protected const float DEATH_THRESHOLD = .25f;
    /// <summary>
    /// Seconds an entry in _healedAtTimeList must reach in TwoTeamsModesEvents before its follow-up
    /// event is sent and the entry is removed.
    /// </summary>
    protected const float SEND_RATE = .5f;
    /// <summary>
    /// Stored squared: 22500 is 150 squared, so it can be compared with SqrMagnitude results
    /// without taking a square root.
    /// </summary>
    protected const float BASE_AREA_RAY_SQUARED = 22500;
    /// <summary>
    /// Squared as well: 2500 is 50 squared, so in TwoTeamsModesEvents two players whose centres of
    /// mass are under 50 units apart count as near each other.
    /// </summary>
    protected const float ENEMY_PLAYER_MAX_DISTANCE_SQUARED = 2500;
    /// <summary>
    /// Equals the starting value given to _myBaseEventsTimer and _enemyBaseEventsTimer below.
    /// </summary>
    protected const float BASE_EVENTS_TIME = 5f;
    /// <summary>
    /// Minimum number of seconds between two flushes of the damage dictionaries in Tick.
    /// </summary>
    protected const float DAMAGE_EVENTS_SEND_RATE = 1f;
        
    /// <summary>
    /// Scratch lists for TwoTeamsModesEvents, which records keys here while it enumerates
    /// _healedAtTimeList because that dictionary cannot be changed during enumeration; being
    /// static, they are shared by all instances and are cleared at the start of each pass.
    /// </summary>
    private static List<int> keysToRemove = new List<int>();
    private static List<int> keysToUpdate = new List<int>();
        
    /// <summary>
    /// HandleDamagingCase checks this set: whenever the attacked id is in it, an event naming the
    /// attacker is sent; HandleOnPlayerRegistered removes ids from it.
    /// </summary>
    protected HashSet<int> _enemyPlayersAttackingBase = new HashSet<int>();
    /// <summary>
    /// Maps a local-team player id to the set of enemy ids currently within
    /// ENEMY_PLAYER_MAX_DISTANCE_SQUARED of it; an empty set means no enemy is near, so the next
    /// enemy to come into range triggers the proximity event again.
    /// </summary>
    protected Dictionary<int, HashSet<int>> _playersNearEnemies = new Dictionary<int, HashSet<int>>();
    /// <summary>
    /// Last target per attacker, written by HandleDamagingCase only when the attacked id is not a
    /// Player entity; each new hit overwrites the previous target.
    /// </summary>
    protected Dictionary<int, int> _attackingAttackedList = new Dictionary<int, int>();
    /// <summary>
    /// Keyed by attacked id, it holds seconds elapsed since the last qualifying hit;
    /// UpdateHealedList resets an entry to 0 on each hit, and TwoTeamsModesEvents advances entries
    /// and drains those that reach SEND_RATE.
    /// </summary>
    protected Dictionary<int, float> _healedAtTimeList = new Dictionary<int, float>();
    /// <summary>
    /// Ids that have already produced a near-death event, so repeated hits below the threshold send
    /// it only once; an id leaves the set when it recovers above the threshold, is killed, or
    /// registers again.
    /// </summary>
    protected HashSet<int> _playersNearDeath = new HashSet<int>();

    /// <summary>
    /// Attacker id, then attacked id, then summed health change; only negative changes are added,
    /// so totals are negative, e.g. hits of -30 and -20 flush as -50.
    /// </summary>
    protected Dictionary<int, Dictionary<int, float>> _damageDataDictionary =
        new Dictionary<int, Dictionary<int, float>>();
    /// <summary>
    /// Attacker id, then attacked id, then summed CPU rating of destroyed cubes; Tick reports a
    /// pair only when the same pair also exists in _damageDataDictionary, and clears both together.
    /// </summary>
    protected Dictionary<int, Dictionary<int, float>> _cpuDamageDataDictionary =
        new Dictionary<int, Dictionary<int, float>>();

    protected int _myTeamBaseHealth;
    protected int _enemyTeamBaseHealth;
    protected int _myBaseNearDeathThreshold;
    protected int _enemyBaseNearDeathThreshold;
    /// <summary>
    /// Grows by deltaSec every tick and is reset only after a flush, so during a quiet period it
    /// keeps growing and the first damage recorded afterwards is flushed on the very next tick.
    /// </summary>
    protected float _damageEventsTimer;
    protected bool _overwolfRunning;
    /// <summary>
    /// Both base timers start at the BASE_EVENTS_TIME value, and TwoTeamsModesEvents adds deltaSec
    /// to each of them.
    /// </summary>
    protected float _myBaseEventsTimer = 5f;
    protected float _enemyBaseEventsTimer = 5f;

    /// <summary>
    /// One builder shared by all instances; TriggerEvent sets its Length to 0 before appending, so
    /// text never carries over from one event to the next.
    /// </summary>
    protected internal static StringBuilder _builder = new StringBuilder();
    /// <summary>
    /// Starts true and is only ever set to false, by OnDatabaseClosed; after that TriggerEvent
    /// sends nothing.
    /// </summary>
    protected internal bool _databaseOpened = true;

    /// <summary>
    /// Stored by SetBattleLeftObserver.
    /// </summary>
    protected Simulation.BattleLeftEventObserver battleLeftObserver;
    /// <summary>
    /// Used for Player entity checks, team lookups, the local player id and the list of all Player
    /// ids.
    /// </summary>
    [Inject] internal ITargetRegistry Players { get; set; }
    [Inject] internal CombatEventSource Combat { get; set; }
    [Inject] internal HealthService Health { get; set; }
    [Inject] internal SpottedEnemyTracker BaseEvents { get; set; }
    [Inject] internal IMatchState PlayerNames { get; set; }
    [Inject] internal CubeDamageEvents CubeDamage { get; set; }
    [Inject] internal TargetRigidbodyRegistry PlayerBodies { get; set; }
    /// <summary>
    /// Shields.GetRemainingTime() supplies the time value placed just before the closing part of
    /// every event payload.
    /// </summary>
    [Inject] internal GameTimer Shields { get; set; }
    [Inject] internal FrameworkScheduler Scheduler { get; set; }
    [Inject] internal ParentChildIndex EntityLookup { get; set; }
    [Inject] internal IPauseMenuController PauseMenu { get; set; }
    [Inject] internal BoolSignal PauseEvents { get; set; }

    [Inject] internal ICubeList CubeList { private get; set; }
    [Inject] internal CubeEventsRegistry PlayerLifecycle { get; set; }
    [Inject] internal PlacementRules PlayerState { get; set; }
    [Inject] internal CubeEventSource CubeEvents { private get; set; }

    /// <summary>
    /// Checks whether a process, named by a resolved string, is running, and only then subscribes
    /// to the database-closed notification; when it is not running, _databaseOpened stays true.
    /// Event handlers are not registered here but in SetBattleLeftObserver.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        _overwolfRunning = ProcessChecker.IsProcessRunning(StringResolver.ResolveString(1518539801));

        if (!_overwolfRunning)
        {
            return;
        }
        Scheduler.AddDatabaseClosedListener(OnDatabaseClosed);
    }

    /// <summary>
    /// Removes every handler that RegisterToEvents added, so none fires after the framework is
    /// gone.
    /// </summary>
    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        UnregisterFromEvents();
    }

    /// <summary>
    /// All event registration starts here rather than at injection, so no handler runs before this
    /// method has been called.
    /// </summary>
    public void SetBattleLeftObserver(Simulation.BattleLeftEventObserver o)
    {
        battleLeftObserver = o;
        RegisterToEvents();
    }

    /// <summary>
    /// Virtual so derived classes can subscribe more handlers; every addition must be matched in
    /// UnregisterFromEvents, which removes the same set in the same way.
    /// </summary>
    protected virtual void RegisterToEvents()
    { 
        Health.AddHealthChangeListener(HandleOnPlayerHealthChanged);
        
        CubeEvents.AddDestructiveHitListener(OnDestructiveHit);
        CubeDamage.AddActiveFusionHitListener(OnActiveFusionHit);
        CubeDamage.AddUpgradeHitListener(OnUpgradeHit);
        CubeDamage.AddHitListener(OnCubeDamageEvent);

        PlayerLifecycle.AddRegisteredListener(HandleOnPlayerRegistered);
        PauseEvents.AddListener(OnGameStateChanged);
        Combat.AddIntPairListener(OnPlayerKilled);
        BaseEvents.AddSpottedListener(OnEnemySpotted);
        BaseEvents.AddLostListener(OnEnemyLost);
    }

    /// <summary>
    /// Adds up the CPU rating of every destroyed cube, e.g. cubes rated 2, 3 and 5 give 10, then
    /// passes the sum, cast from uint to int, to UpdateHealedList along with whether each side is a
    /// Player entity.
    /// </summary>
    void OnDestructiveHit(int attackingPlayer, int attackedPlayer, FasterList<InventoryItem> listOfDeadCubes, TargetType targetType)
    {
        bool isAttackingPlayer = Players.HasEntity(TargetType.Player, attackingPlayer);
        bool isAttackedPlayer = Players.HasEntity(TargetType.Player, attackedPlayer);

        uint cpuPower = 0;
        for (int i = 0; i < listOfDeadCubes.Count; i++)
        {
            cpuPower += CubeList.GetCubeCPURating(listOfDeadCubes[i].GetCube().cubeType);
        }
        
        UpdateHealedList(attackingPlayer, attackedPlayer, (int)cpuPower, targetType, isAttackingPlayer, isAttackedPlayer);
    }

    /// <summary>
    /// First drops the attacked id from the near-death set if its health is now above
    /// DEATH_THRESHOLD, so a later fall below the threshold sends the near-death event again. Then,
    /// for a non-FusionShield hit that involves at least one Player entity, the first hit on an id
    /// sends one event and starts its timer at 0. Later hits before TwoTeamsModesEvents expires the
    /// entry only reset the timer, so a burst of hits gives one event at the start and one
    /// follow-up after it.
    /// </summary>
    void UpdateHealedList(int attackingPlayer, int attackedPlayer, int value, TargetType targetType, bool isAttackingPlayer, bool isAttackedPlayer)
    {
        if (_playersNearDeath.Contains(attackedPlayer))
        {
            if (Health.GetHealthPercentage(TargetType.Player, attackedPlayer) > DEATH_THRESHOLD)
            {
                _playersNearDeath.Remove(attackedPlayer);
            }
        }
        
        // Hits in which neither side is a Player entity send nothing and leave no timer.
        if (isAttackingPlayer || isAttackedPlayer)
        {
            if (targetType != TargetType.FusionShield)
            {
                if (!_healedAtTimeList.ContainsKey(attackedPlayer))
                {
                    // When the attacker is a Player entity the payload names the attacked player;
                    // otherwise it uses a different event and names the attacker.
                    if (isAttackingPlayer)
                    {
                        TriggerEvent(StringResolver.ResolveString(1518544414), new string[]
                        {
                            StringResolver.ResolveString(1518544394),
                            StringResolver.ResolveString(1518544883),
                            value.ToString(),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544860),
                            StringResolver.ResolveString(1518584088),
                            PlayerNames.GetPlayerName(attackedPlayer),
                            StringResolver.ResolveString(1518584088),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544840),
                            Shields.GetRemainingTime().ToString(),
                            StringResolver.ResolveString(1518544826)
                        });
                    }
                    else
                    {
                        TriggerEvent(StringResolver.ResolveString(1518544803), new string[]
                        {
                            StringResolver.ResolveString(1518544394),
                            StringResolver.ResolveString(1518544883),
                            value.ToString(),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544774),
                            StringResolver.ResolveString(1518584088),
                            PlayerNames.GetPlayerName(attackingPlayer),
                            StringResolver.ResolveString(1518584088),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544840),
                            Shields.GetRemainingTime().ToString(),
                            StringResolver.ResolveString(1518544826)
                        });
                    }

                    // A new entry starts at 0 seconds; TwoTeamsModesEvents sends the follow-up
                    // once it has counted SEND_RATE seconds.
                    _healedAtTimeList.Add(attackedPlayer, 0f);
                }
                else
                {
                    // An existing entry is pushed back to 0 without a new event, which delays its
                    // follow-up.
                    _healedAtTimeList[attackedPlayer] = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Sends a payload that holds only the remaining-time value between the shared opening and
    /// closing parts.
    /// </summary>
    void OnCubeDamageEvent()
    {
        TriggerEvent(StringResolver.ResolveString(1518544754), new string[]
        {
            StringResolver.ResolveString(1518544394),
            StringResolver.ResolveString(1518544840),
            Shields.GetRemainingTime().ToString(),
            StringResolver.ResolveString(1518544826)
        });
    }

    /// <summary>
    /// Sends the lost event naming the given player; it changes no tracked state.
    /// </summary>
    void OnEnemyLost(int playerIndex)
    {
        TriggerEvent(StringResolver.ResolveString(1518544725), new string[]
        {
            StringResolver.ResolveString(1518544394),
            StringResolver.ResolveString(1518544705),
            StringResolver.ResolveString(1518584088),
            PlayerNames.GetPlayerName(playerIndex),
            StringResolver.ResolveString(1518584088),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544840),
            Shields.GetRemainingTime().ToString(),
            StringResolver.ResolveString(1518544826)
        });
    }
    
    /// <summary>
    /// Sends the spotted event naming the given player, in the same format as OnEnemyLost but with
    /// a different event name and label part.
    /// </summary>
    void OnEnemySpotted(int playerIndex)
    {
        TriggerEvent(StringResolver.ResolveString(1518544701), new string[]
        {
            StringResolver.ResolveString(1518544394),
            StringResolver.ResolveString(1518544681),
            StringResolver.ResolveString(1518584088),
            PlayerNames.GetPlayerName(playerIndex),
            StringResolver.ResolveString(1518584088),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544840),
            Shields.GetRemainingTime().ToString(),
            StringResolver.ResolveString(1518544826)
        });
    }

    /// <summary>
    /// Sends one event naming both the killed player and the killer, then drops the killed id from
    /// the near-death set so that the next time that player falls below the threshold the event is
    /// sent again.
    /// </summary>
    void OnPlayerKilled(int killedPlayer, int killerPlayer)
    {
        TriggerEvent(StringResolver.ResolveString(1518544641), new string[]
        {
            StringResolver.ResolveString(1518544394),
            StringResolver.ResolveString(1518544125),
            StringResolver.ResolveString(1518584088),
            PlayerNames.GetPlayerName(killedPlayer),
            StringResolver.ResolveString(1518584088),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544774),
            StringResolver.ResolveString(1518584088),
            PlayerNames.GetPlayerName(killerPlayer),
            StringResolver.ResolveString(1518584088),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544840),
            Shields.GetRemainingTime().ToString(),
            StringResolver.ResolveString(1518544826)
        });

        _playersNearDeath.Remove(killedPlayer);
    }

    /// <summary>
    /// Joins the parts in order with no separator inserted, so any delimiters in the payload must
    /// come from the parts themselves. It then marshals the name and the joined data into a native
    /// event struct and triggers it through the scheduler's native handle; it does nothing once
    /// _databaseOpened is false.
    /// </summary>
    void TriggerEvent(string eventName, string[] parts)
    {
        if (_databaseOpened)
        {
            // Resetting Length empties the shared builder and keeps its buffer for reuse.
            _builder.Length = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                _builder.Append(parts[i]);
            }
            OWGameEvents.OwGameEventsDllWrapper.OwGameEvent owGameEvent = new OWGameEvents.OwGameEventsDllWrapper.OwGameEvent();
            owGameEvent.SetName(GameObjectResolver.Marshal(eventName));
            owGameEvent.SetData(GameObjectResolver.Marshal(_builder.ToString()));
            OWGameEvents.OwGameEventsDllWrapper.owgame_events_trigger_event(Scheduler.GetNativeHandle(), ref owGameEvent);
        }
    }

    /// <summary>
    /// Counts only attackers that are Player entities: it creates the nested entries as needed,
    /// then adds each destroyed cube's CPU rating to the attacker-to-attacked total, which Tick
    /// reports and clears.
    /// </summary>
    void OnActiveFusionHit(int attackingPlayer, int attackedPlayer, FasterList<InventoryItem> listOfDeadCubes, bool isFlaming)
    {
        if (Players.HasEntity(TargetType.Player, attackingPlayer))
        {
            if (!_cpuDamageDataDictionary.ContainsKey(attackingPlayer))
            {
                _cpuDamageDataDictionary.Add(attackingPlayer, new Dictionary<int, float>());
            }

            if (!_cpuDamageDataDictionary[attackingPlayer].ContainsKey(attackedPlayer))
            {
                _cpuDamageDataDictionary[attackingPlayer].Add(attackedPlayer, 0);
            }
            
            for (int i = 0; i < listOfDeadCubes.Count; i++)
            {
                _cpuDamageDataDictionary[attackingPlayer][attackedPlayer] += CubeList.GetCubeCPURating(listOfDeadCubes[i].GetCube().cubeType);
            }
        }
    }

    /// <summary>
    /// This hit carries no attacked id, so the CPU total is recorded against the local player id;
    /// unlike OnActiveFusionHit, the attacker is not checked for being a Player entity.
    /// </summary>
    void OnUpgradeHit(int attackingPlayer, FasterList<InventoryItem> listOfDeadCubes, bool isFlaming)
    {
        int localPlayer = Players.GetLocalPlayerId();
        if (!_cpuDamageDataDictionary.ContainsKey(attackingPlayer))
        {
            _cpuDamageDataDictionary.Add(attackingPlayer, new Dictionary<int, float>());
        }

        if (!_cpuDamageDataDictionary[attackingPlayer].ContainsKey(localPlayer))
        {
            _cpuDamageDataDictionary[attackingPlayer].Add(localPlayer, 0);
        }
            
        for (int i = 0; i < listOfDeadCubes.Count; i++)
        {
            _cpuDamageDataDictionary[attackingPlayer][localPlayer] += CubeList.GetCubeCPURating(listOfDeadCubes[i].GetCube().cubeType);
        }
    }

    /// <summary>
    /// Flushes the accumulated damage when at least DAMAGE_EVENTS_SEND_RATE seconds have passed and
    /// there is data. For each attacker and attacked pair it sends a health-damage event, then a
    /// CPU-damage event if the same pair has CPU data. Afterwards it clears both dictionaries and
    /// restarts the timer.
    /// </summary>
    public virtual void Tick(float deltaSec)
    {

        _damageEventsTimer += deltaSec;
        // E.g. timer at 0.9 plus deltaSec 0.2 gives 1.1, which flushes; with an empty dictionary
        // the timer is not reset and keeps counting.
        if (_damageEventsTimer >= DAMAGE_EVENTS_SEND_RATE && _damageDataDictionary.Count > 0)
        {
            bool isAttackedPlayer;

            foreach (KeyValuePair<int, Dictionary<int, float>> kvp in _damageDataDictionary)
            {
                foreach (KeyValuePair<int, float> innerKvp in kvp.Value)
                {
                    isAttackedPlayer = Players.HasEntity(TargetType.Player, innerKvp.Key);

                    // If the attacked id is a Player entity, the event names the attacker; if not,
                    // a different event is used and it names the attacked id.
                    if (isAttackedPlayer)
                    {
                        TriggerEvent(StringResolver.ResolveString(1518544052), new string[]
                        {
                            StringResolver.ResolveString(1518544394),
                            StringResolver.ResolveString(1518544039),
                            innerKvp.Value.ToString(),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544774),
                            StringResolver.ResolveString(1518584088),
                            PlayerNames.GetPlayerName(kvp.Key),
                            StringResolver.ResolveString(1518584088),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544840),
                            Shields.GetRemainingTime().ToString(),
                            StringResolver.ResolveString(1518544826)
                        });
                    }
                    else
                    {
                        TriggerEvent(StringResolver.ResolveString(1518544025), new string[]
                        {
                            StringResolver.ResolveString(1518544394),
                            StringResolver.ResolveString(1518544039),
                            innerKvp.Value.ToString(),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544860),
                            StringResolver.ResolveString(1518584088),
                            PlayerNames.GetPlayerName(innerKvp.Key),
                            StringResolver.ResolveString(1518584088),
                            StringResolver.ResolveString(1518544875),
                            StringResolver.ResolveString(1518544840),
                            Shields.GetRemainingTime().ToString(),
                            StringResolver.ResolveString(1518544826)
                        });
                    }

                    // CPU totals are sent only for pairs that also took health damage; CPU entries
                    // with no matching damage entry are dropped unsent by the Clear below.
                    if (_cpuDamageDataDictionary.ContainsKey(kvp.Key) && _cpuDamageDataDictionary[kvp.Key].ContainsKey(innerKvp.Key))
                    {
                        float value = _cpuDamageDataDictionary[kvp.Key][innerKvp.Key];

                        if (isAttackedPlayer)
                        {
                            TriggerEvent(StringResolver.ResolveString(1518543988), new string[]
                            {
                                StringResolver.ResolveString(1518544394),
                                StringResolver.ResolveString(1518543971),
                                value.ToString(),
                                StringResolver.ResolveString(1518544875),
                                StringResolver.ResolveString(1518544774),
                                StringResolver.ResolveString(1518584088),
                                PlayerNames.GetPlayerName(kvp.Key),
                                StringResolver.ResolveString(1518584088),
                                StringResolver.ResolveString(1518544875),
                                StringResolver.ResolveString(1518544840),
                                Shields.GetRemainingTime().ToString(),
                                StringResolver.ResolveString(1518544826)
                            });
                        }
                        else
                        {
                            TriggerEvent(StringResolver.ResolveString(1518543936), new string[]
                            {
                                StringResolver.ResolveString(1518544394),
                                StringResolver.ResolveString(1518543971),
                                value.ToString(),
                                StringResolver.ResolveString(1518544875),
                                StringResolver.ResolveString(1518544860),
                                StringResolver.ResolveString(1518584088),
                                PlayerNames.GetPlayerName(innerKvp.Key),
                                StringResolver.ResolveString(1518584088),
                                StringResolver.ResolveString(1518544875),
                                StringResolver.ResolveString(1518544840),
                                Shields.GetRemainingTime().ToString(),
                                StringResolver.ResolveString(1518544826)
                            });
                        }
                    }
                }
            }

            // The dictionaries are cleared only after both foreach loops end, since changing a
            // dictionary during its enumeration would throw.
            _damageDataDictionary.Clear();
            _cpuDamageDataDictionary.Clear();
            _damageEventsTimer = 0f;
        }
    }

    /// <summary>
    /// Runs in two passes: a proximity pass over living local-team players against living enemies,
    /// which sends an event when a player's first enemy comes into range, then a pass that advances
    /// and expires the _healedAtTimeList timers.
    /// </summary>
    protected void TwoTeamsModesEvents(float deltaSec)
    {
        _myBaseEventsTimer += deltaSec;
        _enemyBaseEventsTimer += deltaSec;

        HashSet<int> hashSetRef;
        int playerIndex, enemyPlayerIndex, j, i, keysCount;
        // All Player ids; enemies are the ones whose team differs from the local team.
        List<int> playerKeys = Players.GetPlayerIds(TargetType.Player);
        ReadOnlyCollection<int> activeEntitiesIndices;
        Rigidbody playerRigidbody, enemyPlayerRigidbody;
        int localTeam = Players.GetTeam(TargetType.Player, Players.GetLocalPlayerId());
        
        activeEntitiesIndices = Players.GetActiveEntitiesIndices(TargetType.Player, localTeam);

        // Walks the local team's active entities and skips those that are dead or have no
        // rigidbody, because distance is measured between rigidbody centres of mass.
        for (j = activeEntitiesIndices.Count - 1; j >= 0; --j)
        {
            playerIndex = activeEntitiesIndices[j];
            if (PlayerState.IsAlive(TargetType.Player, playerIndex))
            {
                int entityID = EntityLookup.GetValue(TargetType.Player, playerIndex);
                playerRigidbody = PlayerBodies.GetRigidbody(TargetType.Player, entityID);
                if (playerRigidbody == null)
                {
                    continue;
                }

                for (i = playerKeys.Count - 1; i >= 0; --i)
                {
                    enemyPlayerIndex = playerKeys[i];
                    if (Players.GetTeam(TargetType.Player, enemyPlayerIndex) == localTeam)
                    {
                        continue;
                    }
                    
                    if (PlayerState.IsAlive(TargetType.Player, enemyPlayerIndex))
                    {
                        int entityID2 = EntityLookup.GetValue(TargetType.Player, enemyPlayerIndex);
                        enemyPlayerRigidbody = PlayerBodies.GetRigidbody(TargetType.Player, entityID2);
                        if (enemyPlayerRigidbody == null)
                        {
                            continue;
                        }
                        
                        // Squared distance against a squared limit, e.g. 40 units apart gives
                        // 1600, under 2500, so near; 60 units gives 3600, so not near.
                        var sqrMagnitude = Vector3.SqrMagnitude(playerRigidbody.worldCenterOfMass - enemyPlayerRigidbody.worldCenterOfMass);
                        if (sqrMagnitude < ENEMY_PLAYER_MAX_DISTANCE_SQUARED)
                        {
                            // The event is sent only when this player had no set or an empty one,
                            // i.e. for the first enemy to come into range; a found but empty set
                            // is reused rather than replaced, since TryGetValue leaves hashSetRef
                            // null only when no entry exists.
                            if (!_playersNearEnemies.TryGetValue(playerIndex, out hashSetRef) || hashSetRef.Count == 0)
                            {
                                if (hashSetRef == null)
                                {
                                    hashSetRef = new HashSet<int>();
                                    _playersNearEnemies.Add(playerIndex, hashSetRef);
                                }

                                TriggerEvent(StringResolver.ResolveString(1518543935), new string[]
                                {
                                    StringResolver.ResolveString(1518544394),
                                    StringResolver.ResolveString(1518543890),
                                    StringResolver.ResolveString(1518584088),
                                    PlayerNames.GetPlayerName(playerIndex),
                                    StringResolver.ResolveString(1518584088),
                                    StringResolver.ResolveString(1518544875),
                                    StringResolver.ResolveString(1518543884),
                                    StringResolver.ResolveString(1518584088),
                                    PlayerNames.GetPlayerName(enemyPlayerIndex),
                                    StringResolver.ResolveString(1518584088),
                                    StringResolver.ResolveString(1518544875),
                                    StringResolver.ResolveString(1518544840),
                                    Shields.GetRemainingTime().ToString(),
                                    StringResolver.ResolveString(1518544826)
                                });
                            }
                            // Further enemies coming into range while the set is not empty are
                            // only added, and send nothing.
                            if (!hashSetRef.Contains(enemyPlayerIndex))
                            {
                                hashSetRef.Add(enemyPlayerIndex);
                            }
                        }
                        else
                        {
                            // An enemy that is out of range is removed; once every enemy has left,
                            // the empty set lets the next approach send the event again.
                            if (_playersNearEnemies.TryGetValue(playerIndex, out hashSetRef))
                            {
                                hashSetRef.Remove(enemyPlayerIndex);
                            }
                        }
                    }
                }
            }
        }
        
        keysToRemove.Clear();
        keysToUpdate.Clear();

        // Each entry's new time is its stored time plus deltaSec: 0.3 plus 0.25 gives 0.55, which
        // reaches SEND_RATE, so the follow-up is sent and the key is queued for removal; 0.1 plus
        // 0.25 gives 0.35, so the key is queued for update.
        Dictionary<int, float>.Enumerator healedEnumerator = _healedAtTimeList.GetEnumerator();
        while (healedEnumerator.MoveNext())
        {
            KeyValuePair<int, float> keyValuePair = healedEnumerator.Current;
            var newValue = keyValuePair.Value + deltaSec;
            if (newValue >= SEND_RATE)
            {
                var isPlayer = Players.HasEntity(TargetType.Player, keyValuePair.Key);
                // The follow-up event depends on whether the key is a Player entity, with a
                // different label part in each case.
                if (!isPlayer)
                {
                    TriggerEvent(StringResolver.ResolveString(1518544382), new string[]
                    {
                        StringResolver.ResolveString(1518544394),
                        StringResolver.ResolveString(1518544860),
                        StringResolver.ResolveString(1518584088),
                        PlayerNames.GetPlayerName(keyValuePair.Key),
                        StringResolver.ResolveString(1518584088),
                        StringResolver.ResolveString(1518544875),
                        StringResolver.ResolveString(1518544840),
                        Shields.GetRemainingTime().ToString(),
                        StringResolver.ResolveString(1518544826)
                    });
                }
                else
                {
                    TriggerEvent(StringResolver.ResolveString(1518544361), new string[]
                    {
                        StringResolver.ResolveString(1518544394),
                        StringResolver.ResolveString(1518544774),
                        StringResolver.ResolveString(1518584088),
                        PlayerNames.GetPlayerName(keyValuePair.Key),
                        StringResolver.ResolveString(1518584088),
                        StringResolver.ResolveString(1518544875),
                        StringResolver.ResolveString(1518544840),
                        Shields.GetRemainingTime().ToString(),
                        StringResolver.ResolveString(1518544826)
                    });
                }
                keysToRemove.Add(keyValuePair.Key);
            }
            else
            {
                keysToUpdate.Add(keyValuePair.Key);
            }
        }

        // Removals and updates are applied only after enumeration finishes, so the enumerator is
        // never used on a changed dictionary.
        for (keysCount = keysToRemove.Count - 1; keysCount >= 0; --keysCount)
        {
            _healedAtTimeList.Remove(keysToRemove[keysCount]);
        }

        for (keysCount = keysToUpdate.Count - 1; keysCount >= 0; --keysCount)
        {
            _healedAtTimeList[keysToUpdate[keysCount]] += deltaSec;
        }
    }

    /// <summary>
    /// Only negative changes, i.e. damage, go on to HandleDamagingCase; healing and zero changes
    /// are ignored.
    /// </summary>
    protected virtual void HandleOnPlayerHealthChanged(int attackinPlayer, int attackedPlayer, int healthDiff, TargetType targetType)
    {
        bool isAttackingPlayer = Players.HasEntity(TargetType.Player, attackinPlayer);
        bool isAttackedPlayer = Players.HasEntity(TargetType.Player, attackedPlayer);
        
        _builder.Length = 0;
        if (healthDiff < 0)
        {
            HandleDamagingCase(attackinPlayer, attackedPlayer, healthDiff, isAttackingPlayer, isAttackedPlayer);
        }
    }

    /// <summary>
    /// Handles three cases. If the attacked id is a Player entity, a near-death event carrying only
    /// the percentage may be sent and the damage is recorded. If only the attacker is a Player
    /// entity, a named near-death event may be sent and the damage is recorded. If neither is, a
    /// named near-death event is sent only when the attacked id is not a teammate, and no damage is
    /// recorded. In both non-Player-target cases the attacker's last target is stored, and the
    /// base-attacker and third-party checks then run for every case.
    /// </summary>
    protected void HandleDamagingCase(int attackinPlayer, int attackedPlayer, int healthDiff, bool isAttackingPlayer, bool isAttackedPlayer)
    {
        float attackedPlayerHealth = Health.GetHealthPercentage(TargetType.Player, attackedPlayer);
        HashSet<int> hashSetRef;

        if (isAttackedPlayer)
        {
            if(attackedPlayerHealth < DEATH_THRESHOLD)
            {
                if (!_playersNearDeath.Contains(attackedPlayer))
                {
                    TriggerEvent(StringResolver.ResolveString(1518544323), new string[]
                    {
                        StringResolver.ResolveString(1518544394),
                        StringResolver.ResolveString(1518544315),
                        (attackedPlayerHealth * 100f).ToString(),
                        StringResolver.ResolveString(1518544875),
                        StringResolver.ResolveString(1518544840),
                        Shields.GetRemainingTime().ToString(),
                        StringResolver.ResolveString(1518544826)
                    });
                    _playersNearDeath.Add(attackedPlayer);
                }
            }
            if (!_damageDataDictionary.ContainsKey(attackinPlayer))
            {
                _damageDataDictionary.Add(attackinPlayer, new Dictionary<int, float>());
            }

            if (!_damageDataDictionary[attackinPlayer].ContainsKey(attackedPlayer))
            {
                _damageDataDictionary[attackinPlayer].Add(attackedPlayer, 0f);
            }

            // healthDiff is negative here, so the stored total grows more negative with each hit.
            _damageDataDictionary[attackinPlayer][attackedPlayer] += healthDiff;
        }
        else
        {
            if (isAttackingPlayer)
            {
                if (attackedPlayerHealth < DEATH_THRESHOLD)
                {
                    if (!_playersNearDeath.Contains(attackedPlayer))
                    {
                        SendOtherPlayerNearDeathEvent(attackedPlayer, attackedPlayerHealth);
                        _playersNearDeath.Add(attackedPlayer);
                    }
                }

                if (!_damageDataDictionary.ContainsKey(attackinPlayer))
                {
                    _damageDataDictionary.Add(attackinPlayer, new Dictionary<int, float>());
                }

                if (!_damageDataDictionary[attackinPlayer].ContainsKey(attackedPlayer))
                {
                    _damageDataDictionary[attackinPlayer].Add(attackedPlayer, 0f);
                }

                _damageDataDictionary[attackinPlayer][attackedPlayer] += healthDiff;
            }
            else
            {
                if (attackedPlayerHealth < DEATH_THRESHOLD)
                {
                    if (!_playersNearDeath.Contains(attackedPlayer))
                    {
                        if (!Players.IsTeamMate(TargetType.Player, attackedPlayer))
                        {
                            SendOtherPlayerNearDeathEvent(attackedPlayer, attackedPlayerHealth);
                            _playersNearDeath.Add(attackedPlayer);
                        }
                    }
                }
            }

            // Overwrites any earlier target, so only the latest target per attacker is kept.
            _attackingAttackedList[attackinPlayer] = attackedPlayer;
        }
            
        if (_enemyPlayersAttackingBase.Contains(attackedPlayer))
        {
            TriggerEvent(StringResolver.ResolveString(1518544224), new string[]
            {
                StringResolver.ResolveString(1518544394),
                StringResolver.ResolveString(1518544196),
                StringResolver.ResolveString(1518584088),
                PlayerNames.GetPlayerName(attackinPlayer),
                StringResolver.ResolveString(1518584088),
                StringResolver.ResolveString(1518544875),
                StringResolver.ResolveString(1518544840),
                Shields.GetRemainingTime().ToString(),
                StringResolver.ResolveString(1518544826)
            });
        }

        // temp is the target that the attacked id itself last hit. If temp has the attacked id in
        // its near-enemy set and someone other than temp is now dealing the damage, an event
        // naming both is sent; e.g. enemy 7 last hit player 3, player 3 has 7 in range, and player
        // 4 now damages 7, so the event names 4 and 3.
        int temp = -1;
        if (_attackingAttackedList.TryGetValue(attackedPlayer, out temp))
        {
            hashSetRef = null;
            if (_playersNearEnemies.TryGetValue(temp, out hashSetRef) && hashSetRef.Contains(attackedPlayer))
            {
                if (attackinPlayer != temp)
                {
                    TriggerEvent(StringResolver.ResolveString(1518544191), new string[]
                    {
                        StringResolver.ResolveString(1518544394),
                        StringResolver.ResolveString(1518544156),
                        StringResolver.ResolveString(1518584088),
                        PlayerNames.GetPlayerName(attackinPlayer),
                        StringResolver.ResolveString(1518584088),
                        StringResolver.ResolveString(1518544875),
                        StringResolver.ResolveString(1518557936),
                        StringResolver.ResolveString(1518584088),
                        PlayerNames.GetPlayerName(temp),
                        StringResolver.ResolveString(1518584088),
                        StringResolver.ResolveString(1518544875),
                        StringResolver.ResolveString(1518544840),
                        Shields.GetRemainingTime().ToString(),
                        StringResolver.ResolveString(1518544826)
                    });
                }
            }
        }
    }

    /// <summary>
    /// Sends the near-death event used for non-Player targets; it carries the attacked name and the
    /// health as a percentage.
    /// </summary>
    void SendOtherPlayerNearDeathEvent(int attackedPlayer, float attackedPlayerHealth)
    {
        TriggerEvent(StringResolver.ResolveString(1518544284), new string[]
        {
            StringResolver.ResolveString(1518544394),
            StringResolver.ResolveString(1518544267),
            StringResolver.ResolveString(1518584088),
            PlayerNames.GetPlayerName(attackedPlayer),
            StringResolver.ResolveString(1518584088),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544315),
            (attackedPlayerHealth * 100f).ToString(),
            StringResolver.ResolveString(1518544875),
            StringResolver.ResolveString(1518544840),
            Shields.GetRemainingTime().ToString(),
            StringResolver.ResolveString(1518544826)
        });
    }

    /// <summary>
    /// Must remove exactly the handlers RegisterToEvents added; derived classes that override one
    /// should override the other to match.
    /// </summary>
    protected virtual void UnregisterFromEvents()
    { 
        Health.RemoveHealthChangeListener(HandleOnPlayerHealthChanged);
        
        CubeEvents.RemoveDestructiveHitListener(OnDestructiveHit);
        CubeDamage.RemoveActiveFusionHitListener(OnActiveFusionHit);
        CubeDamage.RemoveUpgradeHitListener(OnUpgradeHit);
        CubeDamage.RemoveHitListener(OnCubeDamageEvent);

        PlayerLifecycle.RemoveRegisteredListener(HandleOnPlayerRegistered);
        PauseEvents.RemoveListener(OnGameStateChanged);
        Combat.RemoveIntPairListener(OnPlayerKilled);
        BaseEvents.RemoveSpottedListener(OnEnemySpotted);
        BaseEvents.RemoveLostListener(OnEnemyLost);
    }

    /// <summary>
    /// Removes every per-player entry keyed by the newly registered id, so state left from its
    /// earlier presence cannot suppress or trigger events.
    /// </summary>
    private void HandleOnPlayerRegistered(ItemRecord player)
    {
        _enemyPlayersAttackingBase.Remove(player.Id);
        _healedAtTimeList.Remove(player.Id);
        _playersNearEnemies.Remove(player.Id);
        _attackingAttackedList.Remove(player.Id);
        _playersNearDeath.Remove(player.Id);
        _damageDataDictionary.Remove(player.Id);
    }
    
    /// <summary>
    /// Sends one of two events, chosen by the pause flag; each carries only the remaining-time
    /// value.
    /// </summary>
    private void OnGameStateChanged(bool isPaused)
    {
        if (isPaused)
        {
            TriggerEvent(StringResolver.ResolveString(1518544085), new string[]
            {
                StringResolver.ResolveString(1518544394),
                StringResolver.ResolveString(1518544840),
                Shields.GetRemainingTime().ToString(),
                StringResolver.ResolveString(1518544826)
            });
        }
        else
        {
            TriggerEvent(StringResolver.ResolveString(1518544068), new string[]
            {
                StringResolver.ResolveString(1518544394),
                StringResolver.ResolveString(1518544840),
                Shields.GetRemainingTime().ToString(),
                StringResolver.ResolveString(1518544826)
            });
        }
    }

    /// <summary>
    /// Runs at most once: it stops all later sending through _databaseOpened and then unsubscribes
    /// itself from the scheduler.
    /// </summary>
    private void OnDatabaseClosed()
    {
        _databaseOpened = false;
        Scheduler.RemoveDatabaseClosedListener(OnDatabaseClosed);
    }
}
