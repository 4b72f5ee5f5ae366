/*
 * Game-side pieces built on Svelto, most of them wired by injected properties and observer
 * callbacks. Observers add their listeners in a constructor or in OnDependenciesInjected and
 * remove the same handlers in OnFrameworkDestroyed. Commands get their payload through Inject,
 * which returns the command, and then run it in Execute. The cloak engine keeps one mutable state
 * per item category, updated by slot events and re-checked every tick against the power bar. The
 * two message classes write and read fixed binary layouts, and each Deserialize reads fields in
 * the same order its Serialize writes them.
 */
using System.Collections.Generic;
using Svelto.ES;
using Svelto.Factories;
using Svelto.DataStructures;
/// <summary>
/// Tracks cloak readiness per item category. Slot events record the cooldown end time and power
/// cost. Equip and unequip events switch a category on or off. Each Tick then compares the current
/// time and power value against that record, marks the category ready or on cooldown in
/// PowerAccounting, and dispatches events to the weapon owner nodes of that category.
/// </summary>
internal sealed class CloakPowerEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.Context.IWaitForFrameworkDestruction, Svelto.ES.IEngine, Svelto.ES.INodesEngine, Svelto.ES.IQueryableNodeEngine, Svelto.Ticker.ITickable, Svelto.Ticker.ITickableBase
{
  public CloakPowerEngine(ItemUnequippedObservable itemUnequippedObservable, ItemObserver itemEquippedObserver) 
    {
      // Keyed by category, so every WeaponOwnerNode sharing a category reads and writes one
      // CloakState.
      this._conditionCooldowns = new System.Collections.Generic.Dictionary<ItemCategory, CloakState>();
      _itemUnequippedObservable = itemUnequippedObservable;
      _itemEquippedObserver = itemEquippedObserver;
      // These two subscriptions live for the engine's lifetime and are removed in
      // OnFrameworkDestroyed.
      _itemUnequippedObservable.AddAction(new Svelto.Observer.ObserverAction<ItemDescriptor>(OnItemUnequipped));
      _itemEquippedObserver.AddAction(new Svelto.Observer.ObserverAction<ItemDescriptor>(OnItemEquipped));
    }
  void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() 
    {
      _itemUnequippedObservable.RemoveAction(new Svelto.Observer.ObserverAction<ItemDescriptor>(OnItemUnequipped));
      _itemEquippedObserver.RemoveAction(new Svelto.Observer.ObserverAction<ItemDescriptor>(OnItemEquipped));
    }
  /// <summary>
  /// Add and Remove branch on exactly these two node types.
  /// </summary>
  public System.Type[] AcceptedNodes() 
    {
      System.Type[] nodes = new System.Type[2]
      {
        typeof(WeaponOwnerNode),
        typeof(Simulation.PowerBarNode)
      };
      return nodes;
    }
  public void Add(Svelto.ES.INode node) 
    {
      if(node is WeaponOwnerNode)
        {
          WeaponOwnerNode componentNode = node as WeaponOwnerNode;
          // Each slot event is routed to the handler of the same position in Remove, so both lists
          // must be kept in step.
          componentNode.WeaponSlot.OnItemAdded().subscribers+= this.OnCoolDownChanged;
          componentNode.WeaponSlot.OnCategorySelected().subscribers+= this.OnActivated;
          componentNode.WeaponSlot.OnCategoryClosed().subscribers+= this.OnNotEnoughPower;
          componentNode.WeaponSlot.OnCategoryOpened().subscribers+= this.OnActivationFailed;
          ItemCategory itemCategory = componentNode.ItemDescriptor.itemDescriptor.itemCategory;
          // Only the first node of a category creates its state: enabled, ActivatedAt set to the
          // current time, cost 0. Once time moves past that moment, and the power value is not
          // negative, the first Tick after it reports the category ready.
          if(!_conditionCooldowns.ContainsKey(itemCategory))
            _conditionCooldowns.Add(itemCategory, new CloakState(true, UnityEngine.Time.time, 0f));
        }
      else if(node is Simulation.PowerBarNode)
        {
          Simulation.PowerBarNode componentNode = node as Simulation.PowerBarNode;
          // One power bar is held at a time. A later PowerBarNode replaces it.
          powerBarDataComponent = componentNode.powerBarDataComponent;
        }
    }
  public void Remove(Svelto.ES.INode node) 
    {
      if(node is WeaponOwnerNode)
        {
          WeaponOwnerNode componentNode = node as WeaponOwnerNode;
          // The category's CloakState stays in the dictionary. A later Add for the same category
          // reuses it because of the ContainsKey check.
          componentNode.WeaponSlot.OnItemAdded().subscribers-= this.OnCoolDownChanged;
          componentNode.WeaponSlot.OnCategorySelected().subscribers-= this.OnActivated;
          componentNode.WeaponSlot.OnCategoryClosed().subscribers-= this.OnNotEnoughPower;
          componentNode.WeaponSlot.OnCategoryOpened().subscribers-= this.OnActivationFailed;
        }
      else if(node is Simulation.PowerBarNode)
        {
          // While this is null, Tick evaluates nothing.
          powerBarDataComponent = null;
        }
    }
  /// <summary>
  /// Read by every slot handler and by Tick, so it must be injected before any slot event fires or
  /// the first Tick runs.
  /// </summary>
  [Svelto.IoC.Inject]
  internal PowerAccounting CloakController
    {
      get 
        {
          return _powerAccounting;
        }
      set 
        {
          _powerAccounting = value;
        }
    }
  private void OnItemEquipped(ref ItemDescriptor itemDescriptor)
    {
      // Only cloak modules toggle state. The dictionary indexer throws KeyNotFoundException if no
      // WeaponOwnerNode of that category has been added yet.
      if(itemDescriptor is ModuleDescriptor && itemDescriptor.itemCategory == ItemCategory.CloakModule)
        {
          ItemCategory itemCategory = itemDescriptor.itemCategory;
          _conditionCooldowns[itemCategory].Enabled = true;
        }
    }
  private void OnItemUnequipped(ref ItemDescriptor itemDescriptor)
    {
      if(itemDescriptor is ModuleDescriptor && itemDescriptor.itemCategory == ItemCategory.CloakModule)
        {
          ItemCategory itemCategory = itemDescriptor.itemCategory;
          // A disabled category can never take Tick's ready branch. It can still be reported on
          // cooldown when power is short or time is before ActivatedAt.
          _conditionCooldowns[itemCategory].Enabled = false;
        }
    }
  /// <summary>
  /// Marks the category not ready at once, forwards the cooldown, and stores when it may be ready
  /// again. Example: the event fires at time 10 with cooldown 5 and powerRequired 20, so
  /// ActivatedAt becomes 15 and PowerCost 20. Tick reports ready only after 15 and only while power
  /// is at least 20.
  /// </summary>
  private void OnCoolDownChanged(WeaponSlotInfo sender, WeaponFireData2 cooldownInfo)
    {
      ItemCategory itemCategory = cooldownInfo.itemCategory;
      CloakController.SetCooldownInfo(itemCategory, false); 
      CloakController.SetCooldown(itemCategory, cooldownInfo.cooldown);
      
      // CloakState is a class, so setting fields through this local updates the dictionary entry
      // in place without writing it back.
      CloakState conditionInitial = _conditionCooldowns[itemCategory];
      conditionInitial.ActivatedAt = UnityEngine.Time.time + cooldownInfo.cooldown;
      conditionInitial.PowerCost = cooldownInfo.powerRequired;
    }
  private void OnActivated(WeaponSlotInfo sender, ItemCategory itemCategory)
    {
      CloakController.NotifyActivated(itemCategory);
    }
  private void OnNotEnoughPower(WeaponSlotInfo sender, ItemCategory itemCategory)
    {
      CloakController.OnNotEnoughResources(itemCategory);
      powerBarDataComponent.PlayNotEnoughPowerAnimation();
      // Besides notifying PowerAccounting, this plays the power bar animation and posts a resolved
      // sound event.
      Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518507200), Fabric.EventAction.PlaySound);
    }
  private void OnActivationFailed(WeaponSlotInfo sender, ItemCategory itemCategory)
    {
      Fabric.EventManager.Instance.PostEvent(StringResolver.ResolveString(1518507185), Fabric.EventAction.PlaySound);
    }
  /// <summary>
  /// Each category ends in one of three outcomes. Example with PowerCost 20 and ActivatedAt 15:
  /// power 30, enabled and time 16 gives ready. Power 10 gives on cooldown. Power 30, time 16 but
  /// disabled matches neither branch, so nothing is sent. Time exactly 15 with enough power also
  /// matches neither, because both time tests are strict.
  /// </summary>
  public void Tick(float deltaTimeSec) 
    {
      var enumerator = _conditionCooldowns.GetEnumerator();
      
      while(enumerator.MoveNext())
      {
        ItemCategory itemCategory = enumerator.Current.Key;
        CloakState conditionCooldowns = enumerator.Current.Value;
        
        // With no power bar, all categories keep their last reported state.
        if(powerBarDataComponent != null)
          {
            if((powerBarDataComponent.powerValue - conditionCooldowns.PowerCost >= 0) && 
               conditionCooldowns.Enabled && 
               (UnityEngine.Time.time > conditionCooldowns.ActivatedAt))                                         
            {
                CloakController.SetCooldownInfo(itemCategory, true);  //ready
                // Repeats every tick while ready. The dispatch is limited to nodes whose
                // ItemSource reports not enabled.
                NotifyAbilityIsReady(itemCategory);
            }
            else if ((powerBarDataComponent.powerValue - conditionCooldowns.PowerCost < 0) || 
                     (UnityEngine.Time.time < conditionCooldowns.ActivatedAt))                                         
            {
                CloakController.SetCooldownInfo(itemCategory, false);  //on cooldown
                // Repeats every tick while cooling down. The dispatch is limited to nodes whose
                // ItemSource reports enabled.
                NotifyAbilityIsOnCooldown(itemCategory);
            }
          }
      }
    }
  private void NotifyAbilityIsOnCooldown(ItemCategory itemCategory)
    {
      // PowerBarNodes is the node database handed over through nodesDB, and here it yields every
      // WeaponOwnerNode in it. It must be set before the first Tick that reaches this point.
      Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ES.INode, WeaponOwnerNode> nodes = PowerBarNodes.QueryNodes<WeaponOwnerNode>();
      
      for(int i = 0; i < nodes.Count; ++i)
        {
          WeaponOwnerNode node = nodes[i];
          
          if(node.ItemDescriptor.itemDescriptor.itemCategory == itemCategory)
          {
            if(node.ItemSource.IsEnabled())
              {
                int ID = node.ID;
                // The ID is copied to a local because Dispatch takes it by ref.
                node.ItemSource.OnLevelChanged().Dispatch(ref ID); 
              }
          }
        }
    }
  private void NotifyAbilityIsReady(ItemCategory itemCategory)
    {
      Svelto.DataStructures.FasterReadOnlyListCast<Svelto.ES.INode, WeaponOwnerNode> nodes = PowerBarNodes.QueryNodes<WeaponOwnerNode>();
      
      for(int i = 0; i < nodes.Count; ++i)
        {
          WeaponOwnerNode node = nodes[i];
          
          if(node.ItemDescriptor.itemDescriptor.itemCategory == itemCategory)
          {
            if(!node.ItemSource.IsEnabled())
              {
                int ID = node.ID;  
                // Sent only to matching nodes whose source currently reports disabled, the mirror
                // of NotifyAbilityIsOnCooldown.
                node.ItemSource.OnEnabledChanged().Dispatch(ref ID);
              }
          }
        }
    }
  /// <summary>
  /// A mutable class rather than a struct, so the handlers and Tick can change a dictionary entry
  /// through a plain reference.
  /// </summary>
  private sealed class CloakState
  {
    public bool Enabled;
    public float ActivatedAt;
    public float PowerCost;
    
    public CloakState(bool enabled, float activatedAt, float powerCost)
    {
      this.Enabled = enabled;
      this.ActivatedAt = activatedAt;
      this.PowerCost = powerCost;
    }
  }
  /// <summary>
  /// Write-only entry point for the framework's node database, which the two notify methods query.
  /// </summary>
  public Svelto.ES.IEngineNodeDB nodesDB {   set { PowerBarNodes = value; }  }
  
  readonly System.Collections.Generic.Dictionary<ItemCategory, CloakState> _conditionCooldowns;
  readonly ItemUnequippedObservable _itemUnequippedObservable;
  readonly ItemObserver _itemEquippedObserver;
  PowerAccounting _powerAccounting;
  Simulation.IPowerBarDataComponent powerBarDataComponent;
  Svelto.ES.IEngineNodeDB PowerBarNodes;
}
/// <summary>
/// Turns an incoming ValueSnapshot into a CubeSpawnInfo, with the sender id, the snapshot's value,
/// a fixed 1u and ActivationKind.Award. It then builds AwardClockCyclesCommand through the injected
/// builder and runs it at once.
/// </summary>
internal sealed class BuildRequestCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
  ValueSnapshot _input;
  
  [Svelto.IoC.Inject]
  public CommandBuilder CommandFactory
    {
      set 
        {
          _context = value;
        }
      private get 
        {
          return _context;
        }
    }
  
  public void Execute()
    {
      CubeSpawnInfo spawnInfo = new CubeSpawnInfo(_input.senderPlayerId, _input.GetValue(), 1u, ActivationKind.Award);
      
      CommandFactory.Build<AwardClockCyclesCommand>().Inject(ref spawnInfo).Execute();
    }
  
  public Svelto.Command.ICommand Inject(object input) 
    {
      // Any input that is not a ValueSnapshot leaves _input null, and Execute then throws when it
      // reads senderPlayerId.
      _input = input as ValueSnapshot;
      
      return this;
    }
  
  CommandBuilder _context;
}
/// <summary>
/// Counts the local player's kills and deaths for the match. At framework start it loads the
/// current and total round numbers from a service. Each GameFlow signal then reports the next round
/// number with a kill ratio, to the console and to MachineSetup.
/// </summary>
internal sealed class MatchProgressTracker : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction, Svelto.Context.IWaitForFrameworkInitialization
{
  void Svelto.Context.IWaitForFrameworkInitialization.OnFrameworkInitialized() 
    {
      // Both values are zero until the service answers. Until then LogRoundProgress tests 1 <= 0
      // and reports nothing.
      _currentRound = 0;
      _totalRounds = 0;
      ILoadRoundDataRequest request = ServiceRequestFactory.Create<ILoadRoundDataRequest>();
      request.ForceRefresh();
      
      // On success both round values are overwritten. On failure OnRoundDataFailed runs and they
      // stay at zero.
      request.SetAnswer(new Svelto.ServiceLayer.ServiceAnswer<RoundData>(delegate (RoundData result)
                                                                           {
                                                                               _currentRound = result.currentRound;
                                                                               _totalRounds = result.totalRounds;
                                                                           },
                                                                           OnRoundDataFailed));
      
      request.Execute();
    }

  void IDependencyInjectable.OnDependenciesInjected()
    {
      // Registered once injection completes, and removed in OnFrameworkDestroyed.
      RoundTimer.AddLocalPlayerDestroyedListener(OnLocalPlayerDestroyed);
      RoundTimer.AddPlayerKilledListener(OnPlayerKilled);
      GameFlow.AddListener(LogRoundProgress);
    }

  void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() 
    {
      RoundTimer.RemoveLocalPlayerDestroyedListener(OnLocalPlayerDestroyed);
      RoundTimer.RemovePlayerKilledListener(OnPlayerKilled);
      GameFlow.RemoveListener(LogRoundProgress);
    }

  [Svelto.IoC.Inject]
  internal CubeDamageEvents RoundTimer { private get { return _roundTimer; } set { _roundTimer = value; } }
  [Svelto.IoC.Inject]
  internal ITargetRegistry TargetRegistry { private get { return _targetRegistry; } set { _targetRegistry = value; } }
  [Svelto.IoC.Inject]
  internal BoolSignal GameFlow { private get { return _gameFlow; } set { _gameFlow = value; } }
  [Svelto.IoC.Inject]
  internal Svelto.ServiceLayer.IServiceRequestFactory ServiceRequestFactory { private get { return _serviceRequestFactory; } set { _serviceRequestFactory = value; } }

  /// <summary>
  /// The bool argument is ignored. With no kills the ratio is 50 when there are also no deaths, and
  /// 0 otherwise. Else it is kills over kills plus deaths, in percent, rounded: 3 kills and 1 death
  /// give 75.
  /// </summary>
  public void LogRoundProgress(bool value)
    {
      int killRatio = 100;
      
      if(_kills == 0)
        {
          if(_deaths == 0)
            killRatio = 50;
          else
            killRatio = 0;
        }
      else
        {
          // Making total a float forces float division. With ints, 3 / 4 would give 0.
          float total = _kills + _deaths;
          killRatio = UnityEngine.Mathf.RoundToInt(_kills / total * 100f);
        }
      
      // Reports only while the next round fits the total. Current 2 and total 3 report round 3.
      // Current 3 and total 3 report nothing.
      if(_currentRound + 1 <= _totalRounds)
        {
          GameModeType gameMode = GameModeProvider.GetCurrentGameMode();
          string gameModeName = gameMode.ToString();
          Utility.Console.Log(string.Concat(new object[] { StringResolver.ResolveString(1518560996), gameModeName, StringResolver.ResolveString(1518579841), _currentRound + 1, StringResolver.ResolveString(1518579841), killRatio }));
          MachineSetup.ReportRoundProgress(gameModeName, _currentRound + 1, killRatio);
        }
    }

  void OnLocalPlayerDestroyed()
    {
      _deaths++;
    }

  void OnPlayerKilled(int victimId, int shooterId)
    {
      // The shooter test runs first, so a kill where the local player is both shooter and victim
      // counts as a kill, not a death.
      if(TargetRegistry.IsLocalPlayerTarget(TargetType.Player, shooterId))
        _kills++;
      else if(TargetRegistry.IsLocalPlayerTarget(TargetType.Player, victimId))
        _deaths++;
    }

  /// <summary>
  /// Static, because it only logs a remote error and a console warning and touches no instance
  /// state.
  /// </summary>
  static void OnRoundDataFailed(Svelto.ServiceLayer.ServiceBehaviour behaviour)
    {
      RemoteLogger.LogError(StringResolver.ResolveString(1518560952), StringResolver.ResolveString(1518560903), null, null);
      Utility.Console.LogWarning(StringResolver.ResolveString(1518560805));
    }

  int _kills;
  int _deaths;
  int _currentRound;
  int _totalRounds;
  CubeDamageEvents _roundTimer;
  ITargetRegistry _targetRegistry;
  BoolSignal _gameFlow;
  Svelto.ServiceLayer.IServiceRequestFactory _serviceRequestFactory;
}
/// <summary>
/// Binary message of one target's hit positions. Layout: Id as one byte, a ushort count, then for
/// each hit the three grid coordinates, a ushort value and a Kind byte.
/// </summary>
internal sealed class TargetPositionsMessage : SerializableBase
{
  public int Id;
  public System.Collections.Generic.List<RayHitInfo> Positions;
  public TargetType Kind;

  public TargetPositionsMessage(byte[] data) : base(data)
    {
    }

  public TargetPositionsMessage(int id, System.Collections.Generic.List<RayHitInfo> positions, TargetType kind)
    {
      Id = id;
      Positions = positions;
      Kind = kind;
    }

  public TargetPositionsMessage()
    {
    }

  /// <summary>
  /// Lets one instance be refilled for reuse. The list is stored by reference, not copied.
  /// </summary>
  public void Set(int id, System.Collections.Generic.List<RayHitInfo> positions, TargetType kind)
    {
      Id = id;
      Positions = positions;
      Kind = kind;
    }

  public override byte[] Serialize()
    {
      using(System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
          using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
            {
              // The id is cast to a byte, so in the default unchecked context 300 is written as
              // 44.
              writer.Write((byte)Id);
              // More than 65535 positions would wrap the count, and the loop would then write only
              // that wrapped number.
              ushort count = (ushort)Positions.Count;
              writer.Write(count);
              
              for(int i = 0; i < count; i++)
                {
                  RayHitInfo hit = Positions[i];
                  writer.Write(hit.gridPosition.x);
                  writer.Write(hit.gridPosition.y);
                  writer.Write(hit.gridPosition.z);
                  ushort value = (ushort)hit.value;
                  writer.Write(value);
                  // Kind is written once per hit. Convert.ToByte throws OverflowException if its
                  // integer value is outside 0 to 255.
                  writer.Write(System.Convert.ToByte((int)Kind));
                }
              
              return stream.ToArray();
            }
        }
    }

  public override void Deserialize(byte[] data)
    {
      // A fresh list is made on every call, so positions from an earlier payload are dropped.
      Positions = new System.Collections.Generic.List<RayHitInfo>();
      
      using(System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
        {
          using(System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
              Id = reader.ReadByte();
              int count = reader.ReadUInt16();
              
              for(int i = 0; i < count; i++)
                {
                  RayHitInfo hit = new RayHitInfo();
                  // Each decoded hit takes the message Id as its targetId.
                  hit.targetId = Id;
                  hit.gridPosition.x = reader.ReadByte();
                  hit.gridPosition.y = reader.ReadByte();
                  hit.gridPosition.z = reader.ReadByte();
                  ushort value = reader.ReadUInt16();
                  hit.value = value;
                  // Kind is overwritten by each entry, so after the loop it holds the last entry's
                  // value. It keeps its previous value when the count is zero.
                  Kind = (TargetType)System.Convert.ToInt32(reader.ReadByte());
                  Positions.Add(hit);
                }
            }
        }
    }
}
/// <summary>
/// Spawns a shield at the payload's position and rotation for its owner. The spawn name depends on
/// whether the owner is the local player. The shield's game object is then activated.
/// </summary>
internal sealed class ShieldSpawnCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
  CommandPayload _input;
  
  [Svelto.IoC.Inject]
  internal ShieldSpawner ShieldFactory
    {
      set 
        {
          _simulationEntityFactory = value;
        }
      private get 
        {
          return _simulationEntityFactory;
        }
    }
  
  /// <summary>
  /// One ShieldSpawnData is reused on every Execute and fully re-initialised through Init each
  /// time.
  /// </summary>
  ShieldSpawnData _shieldData = new ShieldSpawnData();

  [Svelto.IoC.Inject]
  internal ITargetRegistry TargetRegistry 
    {
      set 
        {
          _simulationEngineService = value;
        }
      private get 
        {
          return _simulationEngineService;
        }
    }
  
  public void Execute()
    {
      bool ownerIsLocalPlayer = TargetRegistry.IsEntityLocalPlayer(TargetType.Player, _input.GetOwnerId());
      UnityEngine.Vector3 position = _input.GetPosition();
      UnityEngine.Quaternion rotation = _input.GetRotation();
      
      _shieldData.Init(UnityEngine.Vector3.zero, UnityEngine.Vector3.zero, null, position, rotation, 
                    _input.GetOwnerId(), false, ownerIsLocalPlayer);
      
      Simulation.ShieldEntity shield;
      
      if(ownerIsLocalPlayer)
        shield = ShieldFactory.Spawn(StringResolver.ResolveString(1518559304), _shieldData, false);
      else
        shield = ShieldFactory.Spawn(StringResolver.ResolveString(1518560417), _shieldData, false);
      
      shield.gameObject.SetActive(true);
    }
  
  public Svelto.Command.ICommand Inject(object input) 
    {
      // Input of any other type leaves _input null, and Execute then throws on its first
      // GetOwnerId call.
      _input = input as CommandPayload;
      
      return this;
    }
  
  ShieldSpawner _simulationEntityFactory;
  ITargetRegistry _simulationEngineService;
}
/// <summary>
/// Node bundling the components of one weapon under an ID. It declares fields only and has no
/// behaviour of its own.
/// </summary>
internal sealed class WeaponNode5 : Svelto.ES.NodeWithID
{
  public Simulation.IWeaponOwnerComponent Owner;
  public ItemSource Weapon;
  public WeaponComponent Trigger;
  public WeaponSlotInfo Input;
  public Simulation.IWeaponFireCostComponent FireCost;
  public Simulation.IItemDescriptorComponent Descriptor;
  public Simulation.IWeaponCooldownComponent Cooldown;
  public IWeaponAmmoComponent Ammo;
  public IWeaponStatusComponent Status;
  public Simulation.IWeaponHealthStatusComponent HealthStatus;
}
/// <summary>
/// Forwards health changes of the local player to the health bar view while one is set, and
/// re-initialises the bar when the local player's rating arrives.
/// </summary>
internal sealed class PlayerHealthBarObserver : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction
{
  void IDependencyInjectable.OnDependenciesInjected()
    {
      HealthNotifier.AddRatingListener(OnPlayerRatingSet);
      HealthNotifier.AddTargetListener(OnTargetHealthChanged);
    }

  void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() 
    {
      HealthNotifier.RemoveRatingListener(OnPlayerRatingSet);
      HealthNotifier.RemoveTargetListener(OnTargetHealthChanged);
    }

  [Svelto.IoC.Inject]
  internal ITargetRegistry TargetRegistry { private get { return _targetRegistry; } set { _targetRegistry = value; } }
  [Svelto.IoC.Inject]
  internal CubeCpuTracker HealthNotifier { private get { return _healthNotifier; } set { _healthNotifier = value; } }

  public void SetView(Simulation.LocalPlayerHealthBarView view)
    {
      _view = view;
    }

  public void ClearView(Simulation.LocalPlayerHealthBarView view)
    {
      // The argument is ignored. Whatever view is held is cleared.
      _view = null;
    }

  void OnTargetHealthChanged(int shooterId, TargetType targetType, int targetId, float health)
    {
      // Events for other targets, or arriving while no view is set, are dropped.
      if(_view != null && TargetRegistry.IsLocalPlayerTarget(TargetType.Player, targetId))
        _view.UpdateHealth(health);
    }

  void OnPlayerRatingSet(int playerId, uint rating, bool isAi)
    {
      if(_view != null && TargetRegistry.IsLocalPlayerTarget(TargetType.Player, playerId))
        _view.InitializeHealth();
    }

  Simulation.LocalPlayerHealthBarView _view;
  ITargetRegistry _targetRegistry;
  CubeCpuTracker _healthNotifier;
}
/// <summary>
/// Sets a ping on the machine updater registered under the packet's Rank, when one exists.
/// </summary>
internal sealed class UpdatePingCommand : Svelto.Command.IInjectableCommand<object>, Svelto.Command.Dispatcher.IInjectableCommand, Svelto.Command.ICommand
{
  ItemStatsPacket _input;
  
  [Svelto.IoC.Inject]
  public MachineUpdaterRegistry MachineRegistry
    {
      get 
        {
          return _machineRegistry;
        }
      set 
        {
          _machineRegistry = value;
        }
    }
  
  public void Execute()
    {
      if(MachineRegistry.HasUpdater(_input.Rank))
        {
          // Half of the time elapsed since the packet's Weight value. Example: now 12.4 and Weight
          // 12.0 give a ping of 0.2.
          float ping = (UnityEngine.Time.time - _input.Weight) * 0.5f;
          IMachineUpdater updater = MachineRegistry.GetUpdater(_input.Rank);
          updater.SetPing(ping);
        }
    }
  
  public Svelto.Command.ICommand Inject(object input) 
    {
      _input = input as ItemStatsPacket;
      
      return this;
    }
  
  MachineUpdaterRegistry _machineRegistry;
}
/// <summary>
/// Binary message of a two-level map. Layout: the outer count as a byte, then for each entry its
/// key as a byte, the inner count as an Int32, and each pair as two UInt32s. One outer entry with
/// two pairs takes 1 + 1 + 4 + 16 = 22 bytes.
/// </summary>
internal sealed class NestedValuesMessage : SerializableBase
{
  System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>> _values;

  public NestedValuesMessage(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>> values)
    {
      SetValues(values);
    }

  public NestedValuesMessage(byte[] data) : base(data)
    {
    }

  public System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>> GetValues()
    {
      // Returns the held dictionary itself, so callers' changes affect what Serialize writes.
      return _values;
    }

  void SetValues(System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>> values)
    {
      _values = values;
    }

  public override byte[] Serialize()
    {
      using(System.IO.MemoryStream stream = new System.IO.MemoryStream())
        {
          using(System.IO.BinaryWriter writer = new System.IO.BinaryWriter(stream))
            {
              // Convert.ToByte throws OverflowException for more than 255 outer entries, and for
              // outer keys outside 0 to 255.
              writer.Write(System.Convert.ToByte(GetValues().Count));
              
              foreach(System.Collections.Generic.KeyValuePair<int, System.Collections.Generic.Dictionary<uint, uint>> entry in GetValues())
                {
                  writer.Write(System.Convert.ToByte(entry.Key));
                  writer.Write(entry.Value.Keys.Count);
                  
                  foreach(System.Collections.Generic.KeyValuePair<uint, uint> pair in entry.Value)
                    {
                      writer.Write(pair.Key);
                      writer.Write(pair.Value);
                    }
                }
              
              return stream.ToArray();
            }
        }
    }

  public override void Deserialize(byte[] data)
    {
      // Replaces any held map before reading, so a decode never merges with earlier contents.
      SetValues(new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<uint, uint>>());
      
      using(System.IO.MemoryStream stream = new System.IO.MemoryStream(data))
        {
          using(System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
              int count = System.Convert.ToInt32(reader.ReadByte());
              
              for(int i = 0; i < count; i++)
                {
                  int key = System.Convert.ToInt32(reader.ReadByte());
                  System.Collections.Generic.Dictionary<uint, uint> inner = new System.Collections.Generic.Dictionary<uint, uint>();
                  // Dictionary.Add throws ArgumentException on a repeated key, so a payload with a
                  // duplicate outer or inner key fails to decode.
                  GetValues().Add(key, inner);
                  
                  int innerCount = reader.ReadInt32();
                  
                  for(int j = 0; j < innerCount; j++)
                    {
                      uint innerKey = reader.ReadUInt32();
                      uint innerValue = reader.ReadUInt32();
                      inner.Add(innerKey, innerValue);
                    }
                }
            }
        }
    }
}
/// <summary>
/// Box bounds for a wheel collider, relative to the hierarchy root. The box is thin across the
/// wheel, with x set to 0.0075 times the x scale. It spans 95% of the scaled diameter in y and z:
/// radius 0.5 at unit scale gives 0.95 for both.
/// </summary>
internal sealed class WheelBoundsData : ColliderShape
{
  UnityEngine.Vector3 _boundsSize;
  UnityEngine.Vector3 _boundsCenter;

  public WheelBoundsData(UnityEngine.Collider collider)
    {
      // The collider must be a WheelCollider, or the as-cast yields null and reading radius
      // throws.
      UnityEngine.WheelCollider wheel = collider as UnityEngine.WheelCollider;
      UnityEngine.Transform transform = collider.GetComponent<UnityEngine.Transform>();
      UnityEngine.Transform root = GameObjectResolver.GetRoot(transform);
      UnityEngine.Vector3 scale = transform.lossyScale;
      UnityEngine.Vector3 size = UnityEngine.Vector3.zero;
      size.x = 0.01f * scale.x * 0.75f;
      size.y = 2f * wheel.radius * scale.y * 0.95f;
      size.z = 2f * wheel.radius * scale.z * 0.95f;
      // Rotating the size vector can flip component signs. The loop below takes absolute values so
      // every extent is non-negative.
      size = transform.rotation * size;
      
      for(int i = 0; i < 3; i++)
        size[i] = UnityEngine.Mathf.Abs(size[i]);
      
      SetBoundsSize(size);
      // Root-relative offset in world axes. wheel.center is rotated here but not scaled.
      SetBoundsCenter(transform.position - root.position + transform.rotation * wheel.center);
    }

  /// <summary>
  /// Holds the full size built from the diameter, not half of it.
  /// </summary>
  public UnityEngine.Vector3 Extents()
    {
      return _boundsSize;
    }

  void SetBoundsSize(UnityEngine.Vector3 size)
    {
      _boundsSize = size;
    }

  public UnityEngine.Vector3 Center()
    {
      return _boundsCenter;
    }

  void SetBoundsCenter(UnityEngine.Vector3 center)
    {
      _boundsCenter = center;
    }
}
internal sealed class FriendChatStartedHandler : ChatEventListener<string>, FriendAccepted, IEventHandler<string>, IEventReceiver
{
  /// <summary>
  /// Handles the chat service's friend-chat-started event by passing the string under parameter key
  /// 5 to registered listeners.
  /// </summary>
  public override ChatServiceLayer.Photon.ChatEventCode EventCode()
    {
      return ChatServiceLayer.Photon.ChatEventCode.FriendChatStarted;
    }

  protected override void OnEventReceived(ExitGames.Client.Photon.EventData eventData)
    {
      // The cast throws InvalidCastException if the parameter is not a string.
      string friendName = (string)eventData.Parameters[5];
      NotifyListeners(friendName);
    }

  internal void AddMessageListener(System.Action<string> listener)
    {
      AddListener(listener);
    }
}
/// <summary>
/// Service request that sends operation code 88 with no parameters. It reads a Hashtable from
/// response parameter 96 and unboxes three ints from it by resolved string keys. Each unboxing cast
/// throws if its value is not a boxed int.
/// </summary>
internal sealed class FetchAccountInfoRequest : QuitOnFailureRequest<IntTriple>, Svelto.ServiceLayer.IAnswerOnComplete<IntTriple>, IFetchAccountInfoRequest, Svelto.ServiceLayer.IServiceRequest
{
  public FetchAccountInfoRequest() : base(StringResolver.ResolveString(1518566392), StringResolver.ResolveString(1518564389), 0)
    {
    }

  protected override byte GetOperationCode()
    {
      return 88;
    }

  protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    {
      return new ExitGames.Client.Photon.OperationRequest() { OperationCode = GetOperationCode() };
    }

  protected override IntTriple ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
      ExitGames.Client.Photon.Hashtable data = response.Parameters[96] as ExitGames.Client.Photon.Hashtable;
      IntTriple result = new IntTriple();
      result.FirstValue = (int)data[StringResolver.ResolveString(1518566329)];
      result.SecondValue = (int)data[StringResolver.ResolveString(1518566312)];
      result.ThirdValue = (int)data[StringResolver.ResolveString(1518566303)];
      return result;
    }
}
/// <summary>
/// Request that completes synchronously with a new PlaceholderData. It never calls a failure path.
/// </summary>
internal sealed class DefaultSuccessRequest : Svelto.ServiceLayer.IAnswerOnComplete<PlaceholderData>, GetSessionRequest, Svelto.ServiceLayer.IServiceRequest
{
  Svelto.ServiceLayer.IServiceAnswer<PlaceholderData> _answer;

  /// <summary>
  /// Returns itself so Execute can be chained onto the call.
  /// </summary>
  public Svelto.ServiceLayer.IServiceRequest SetAnswer(Svelto.ServiceLayer.IServiceAnswer<PlaceholderData> answer)
    {
      _answer = answer;
      return this;
    }

  public void Execute()
    {
      PlaceholderData data = new PlaceholderData();
      
      // With no answer or no success callback set, Execute does nothing.
      if(_answer != null && _answer.succeed != null)
        _answer.succeed(data);
    }
}
/// <summary>
/// Plays hit sounds and particle effects at hit cube positions. Combat hits are heard from
/// injection onward. Damage events are heard only while SetListening(true) is in force. Initialize
/// must run before any event arrives, because it supplies the sounds, the effect prefab and the
/// camera.
/// </summary>
internal sealed class HitEffectSpawner : IDependencyInjectable, Svelto.Context.IWaitForFrameworkDestruction
{
  void IDependencyInjectable.OnDependenciesInjected()
    {
      CombatEvents.AddListener(OnCubesHit);
      // Reserves five audio objects under pool key 1, the same key PlaySound draws from.
      EffectPool.Preallocate(1, 5, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(EffectPool));
    }

  void Svelto.Context.IWaitForFrameworkDestruction.OnFrameworkDestroyed() 
    {
      CombatEvents.RemoveListener(OnCubesHit);
    }

  [Svelto.IoC.Inject]
  internal CubeEventSource CombatEvents { private get { return _combatEvents; } set { _combatEvents = value; } }
  [Svelto.IoC.Inject]
  internal CubeDamageEvents Events { private get { return _events; } set { _events = value; } }
  [Svelto.IoC.Inject]
  internal GameObjectPool EffectPool { private get { return _effectPool; } set { _effectPool = value; } }
  [Svelto.IoC.Inject]
  internal TargetRigidbodyRegistry RigidbodyLookup { private get { return _rigidbodyLookup; } set { _rigidbodyLookup = value; } }
  [Svelto.IoC.Inject]
  internal ParentChildIndex PlayerIdResolver { private get { return _playerIdResolver; } set { _playerIdResolver = value; } }
  [Svelto.IoC.Inject]
  internal ITargetRegistry TargetRegistry { private get { return _targetRegistry; } set { _targetRegistry = value; } }

  public void Initialize(string damageSound, string combatEventSound, UnityEngine.GameObject effectPrefab)
    {
      _damageSound = damageSound;
      _combatEventSound = combatEventSound;
      _effectPrefab = effectPrefab;
      // Particles are pooled under the prefab's name, the key SpawnParticles uses.
      EffectPool.Preallocate(_effectPrefab.name, 5, () => GameObjectPoolExtensions.AddRecycleOnDisableForParticles(EffectPool, _effectPrefab, true, true));
      // Camera.main is read once, and particles keep facing this transform even if the main camera
      // later changes.
      _cameraTransform = UnityEngine.Camera.main.transform;
    }

  /// <summary>
  /// Uses only the first hit cube, and always passes TargetType.Player whatever targetType arrives.
  /// </summary>
  void OnCubesHit(int shooterId, int machineId, Svelto.DataStructures.FasterList<InventoryItem> hitCubes, TargetType targetType)
    {
      int playerId = PlayerIdResolver.GetValue(TargetType.Player, machineId);
      PlaySound(playerId, hitCubes[0], _combatEventSound, TargetType.Player);
      SpawnParticles(playerId, hitCubes, TargetType.Player);
    }

  internal void SetListening(bool listening)
    {
      if(listening)
        {
          Events.AddCubesDamagedListener(OnCubesDamaged);
          Events.AddLocalCubesDamagedListener(OnLocalCubesDamaged);
        }
      else
        {
          Events.RemoveCubesDamagedListener(OnCubesDamaged);
          Events.RemoveLocalCubesDamagedListener(OnLocalCubesDamaged);
        }
    }

  void OnLocalCubesDamaged(int shooterId, Svelto.DataStructures.FasterList<InventoryItem> hitCubes, bool isDestroyed)
    {
      // The local variant looks up the local player's id, not a machine id from the event.
      int playerId = PlayerIdResolver.GetValue(TargetType.Player, TargetRegistry.GetLocalPlayerId());
      PlayEffect(playerId, hitCubes[0], TargetType.Player);
    }

  void OnCubesDamaged(int shooterId, int machineId, Svelto.DataStructures.FasterList<InventoryItem> hitCubes, bool isDestroyed)
    {
      int playerId = PlayerIdResolver.GetValue(TargetType.Player, machineId);
      PlayEffect(playerId, hitCubes[0], TargetType.Player);
    }

  void SpawnParticles(int playerId, Svelto.DataStructures.FasterList<InventoryItem> hitCubes, TargetType targetType)
    {
      UnityEngine.Rigidbody rigidbody = RigidbodyLookup.GetRigidbody(TargetType.Player, playerId);
      
      // The bound of 1 means only hitCubes[0] gets a particle effect.
      for(int i = 0; i < 1; i++)
        {
          UnityEngine.GameObject effect = EffectPool.Use(_effectPrefab.name, () => GameObjectPoolExtensions.AddRecycleOnDisableForParticles(EffectPool, _effectPrefab, true, true));
          effect.SetActive(true);
          UnityEngine.Vector3 position = AimMath.GetNodeWorldPosition(rigidbody.transform, hitCubes[i].gridLocation, targetType);
          effect.transform.position = position;
          UnityEngine.Vector3 direction = _cameraTransform.position - position;
          // Turns the effect to face the camera position captured in Initialize.
          effect.transform.rotation = UnityEngine.Quaternion.LookRotation(direction);
        }
    }

  public void PlayEffect(int playerId, InventoryItem hitCube, TargetType targetType)
    {
      PlaySound(playerId, hitCube, _damageSound, targetType);
    }

  void PlaySound(int playerId, InventoryItem hitCube, string soundEvent, TargetType targetType)
    {
      UnityEngine.Rigidbody rigidbody = RigidbodyLookup.GetRigidbody(targetType, playerId);
      UnityEngine.Vector3 position = AimMath.GetNodeWorldPosition(rigidbody.transform, hitCube.gridLocation, targetType);
      // A pooled audio object is placed at the hit and handed to PostEvent, so the sound plays
      // from that position.
      UnityEngine.GameObject audioSource = EffectPool.Use(1, () => GameObjectPoolExtensions.AddRecycleOnDisableForAudio(EffectPool));
      audioSource.SetActive(true);
      audioSource.transform.position = position;
      Fabric.EventManager.Instance.PostEvent(soundEvent, Fabric.EventAction.PlaySound, null, audioSource);
    }

  string _damageSound;
  string _combatEventSound;
  UnityEngine.GameObject _effectPrefab;
  UnityEngine.Transform _cameraTransform;
  CubeEventSource _combatEvents;
  CubeDamageEvents _events;
  GameObjectPool _effectPool;
  TargetRigidbodyRegistry _rigidbodyLookup;
  ParentChildIndex _playerIdResolver;
  ITargetRegistry _targetRegistry;
}
/// <summary>
/// Pending from construction until the first world switch runs Execute, after which it stays false.
/// It asks for no fade, priority 0 and zero duration.
/// </summary>
internal sealed class WorldSwitchFlag : IRunOnWorldSwitching, Svelto.ES.Legacy.IComponent
{
  bool _pending = true;

  public bool FadeIn { get { return false; } }

  public int Priority { get { return 0; } }

  public float Duration { get { return 0f; } }

  public void Execute(WorldSwitchMode mode)
    {
      _pending = false;
    }

  public bool IsPending()
    {
      return _pending;
    }
}
/// <summary>
/// Typed command: Inject takes TargetData directly with no cast, and Execute passes its targetId to
/// the transition service.
/// </summary>
internal sealed class ApplyTargetCommand : Svelto.Command.IInjectableCommand<TargetData>, Svelto.Command.ICommand
{
  TargetData _input;
  
  [Svelto.IoC.Inject]
  public TransitionService ActionService
    {
      private get 
        {
          return _actionService;
        }
      set 
        {
          _actionService = value;
        }
    }
  
  public void Execute()
    {
      ActionService.SetTarget(_input.targetId);
    }
  
  public Svelto.Command.ICommand Inject(TargetData input) 
    {
      _input = input;
      
      return this;
    }
  
  TransitionService _actionService;
}
