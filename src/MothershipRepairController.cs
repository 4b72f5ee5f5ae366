/*
 * Plays back the repair of damaged mothership parts as an animated sequence. After injection it
 * fetches saved part health from a service. When the garage slot loads, it builds a linked queue
 * of damaged parts, each with a darkener and a repair cost, and sets the health bar from saved
 * health. Once the game has initialized, a coroutine repairs the first part at once and then more
 * parts per frame at a fixed interval, adding each cost to the bar. Destroyed darkeners drop out
 * of the queue, an emptied queue ends the repair, and the stop menu completes everything
 * instantly.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Svelto.Ticker;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Fabric;
using Mothership;
using UnityEngine;

sealed class MothershipRepairController: IDependencyInjectable, IWaitForFrameworkDestruction
{
    /// <summary>
    /// By default the whole repair spans 2.0 seconds. Both handlers start empty so they can be
    /// raised without a null check.
    /// </summary>
    public MothershipRepairController()
    {
        _materialRemoveTimer = 2.0f;
        _repairUpdateHandler = delegate { };
        _repairFinishedHandler = delegate { };
    }

    /// <summary>
    /// Started listeners run from OnCubePlacementStarted when the coroutine begins. Synchronized
    /// locks on the instance.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRepairStartedListener(Action value)
    {
        _repairUpdateHandler = _repairUpdateHandler + value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRepairStartedListener(Action value)
    {
        _repairUpdateHandler = _repairUpdateHandler - value;
    }

    /// <summary>
    /// Completed listeners run from CancelRepairProcess, whether the queue emptied or the repair
    /// was finished instantly.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddRepairCompletedListener(Action value)
    {
        _repairFinishedHandler = _repairFinishedHandler + value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveRepairCompletedListener(Action value)
    {
        _repairFinishedHandler = _repairFinishedHandler - value;
    }

    /// <summary>
    /// OnRepairCubesStarted reads the map this request fills, so the answer must arrive before the
    /// garage slot loads.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        InitializeCubeDamageMap();
        _garageSlotPresenter.SubscribeSlotLoaded(new Action(OnRepairCubesStarted));
        _gameBootstrapper.AddInitializedListener(new Action(OnGameInitialized));
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        // Fresh Action wrappers still unsubscribe, because delegates compare equal by target and
        // method.
        _garageSlotPresenter.UnsubscribeSlotLoaded(new Action(OnRepairCubesStarted));
        _gameBootstrapper.RemoveInitializedListener(new Action(OnGameInitialized));
        _gameModeProvider.OnStopMenu -= FinishRepairInstantly;
    }

    public void SetHealthBarView(MothershipHealthBarView value)
    {
        _mothershipHealthBarView = value;
    }

    MothershipHealthBarView GetHealthBarView()
    {
        return _mothershipHealthBarView;
    }

    public void SetRepairTimerDisplay(RepairTimerDisplay value)
    {
        _repairTimerDisplay = value;
    }

    RepairTimerDisplay GetRepairTimerDisplay()
    {
        return _repairTimerDisplay;
    }

    public bool IsRepairing()
    {
        return _isRepairingCubes;
    }

    void SetRepairing(bool value)
    {
        _isRepairingCubes = value;
    }

    [Inject]
    internal BadgeEventSource _cubeEvents {private get; set;}
    [Inject]
    internal IServiceRequestFactory _serviceRequestFactory {private get; set;}
    [Inject]
    internal GameBootstrapper _gameBootstrapper {private get; set;}
    [Inject]
    internal GameModeProvider _gameModeProvider {private get; set;}
    [Inject]
    internal GarageSlotPresenter _garageSlotPresenter {private get; set;}
    [Inject]
    internal DamageNumbers _damageNumbers { private get; set; }

    /// <summary>
    /// maxDuration becomes the total repair time, and healthPerCubeMax becomes the per-part
    /// interval that SetupRepairDataForCubes starts from.
    /// </summary>
    public void Configure(float maxDuration, Material failText, float healthPerCubeMin, float healthPerCubeMax)
    {
        _materialRemoveTimer = maxDuration;
        _cubeRepairHealthPerCube = healthPerCubeMax;
    }

    /// <summary>
    /// Fills the bar and fires the completion listeners first. It then instantly repairs every part
    /// from the current node onward, which are those not yet animated. Leaving _currentQueueNode
    /// null also ends ProcessTray's loop on its next frame.
    /// </summary>
    void FinishRepairInstantly()
    {
        _gameModeProvider.OnStopMenu -= FinishRepairInstantly;
        GetHealthBarView().InstantRepair();
        CancelRepairProcess();
        while (_currentQueueNode != null)
        {
            _currentQueueNode.Value.GetDarkener().InstantRepair();
            _currentQueueNode = _currentQueueNode.Next;
        }
        _queueToProcess.Clear();
    }

    void InitializeCubeDamageMap()
    {
        RepairDataRequest request = _serviceRequestFactory.Create<RepairDataRequest>();
        request.SetAnswer(new ServiceAnswer<RepairDataAnswer>(OnInitializeCubeReductionMap, OnGetReductionMapFailed));
        request.Execute();
    }

    void OnInitializeCubeReductionMap(RepairDataAnswer value)
    {
        // Copies the answer's map, keyed by grid key with each part's saved health as the value,
        // so clearing it later leaves the answer untouched.
        _cubeDamageMap = new Dictionary<uint, uint>(value.cubeReductionMap);
        // The darkened-parts request goes out only when some part is damaged, and only its failure
        // is handled.
        if (_cubeDamageMap.Count > 0)
        {
            DarkenedPartsRequest request = _serviceRequestFactory.Create<DarkenedPartsRequest>();
            request.SetAnswer(new ServiceAnswer(new Action<ServiceBehaviour>(OnGetReductionMapFailed)));
            request.Execute();
        }
    }

    void OnGetReductionMapFailed(ServiceBehaviour message)
    {
        ErrorWindow.ShowServiceErrorWindow(message);
    }

    /// <summary>
    /// Runs once: it unsubscribes itself so later slot loads do not rebuild the queue, and the map
    /// is emptied after use.
    /// </summary>
    void OnRepairCubesStarted()
    {
        _garageSlotPresenter.UnsubscribeSlotLoaded(new Action(OnRepairCubesStarted));
        SetupRepairDataForCubes(_cubeDamageMap);
        if (_queueToProcess.Count > 0)
        {
            SetRepairing(true);
            // The stop menu finishes the repair only when there are parts to repair.
            _gameModeProvider.OnStopMenu += FinishRepairInstantly;
        }
        _cubeDamageMap.Clear();
    }

    void SetupRepairDataForCubes(Dictionary<uint, uint> cubeHealthMap)
    {
        _queueToProcess = new LinkedList<RepairablePart>();

        MachinePartDarkener genericHighlighter;

        foreach(var cubeDamageData in cubeHealthMap)
        {
            // Each key is a grid key turned back into a position to find the placed cube. The
            // part's health is set to the saved value before its darkener is initialized.
            PlacedObject cubeInfo = _cubeEvents.GetCube(Byte3.KeyGrid(cubeDamageData.Key));
            InventoryItem cubePart = cubeInfo.GetOwner();
            genericHighlighter = cubeInfo.GetGameObject().AddComponent<MachinePartDarkener>();
            cubePart.health =  (int)cubeDamageData.Value;
            FasterList<InventoryItem> cubesToRebatch = new FasterList<InventoryItem>();

            // Batchable parts also get the damage numbers. Since the list is rebuilt for each
            // cube, every RebatchCubes call receives that single part.
            if(!cubePart.GetDefinition().isBatchable)
            {   
                genericHighlighter.Initialize(_cubeRepairHealthPerCube,cubePart);
            }
            else
            {
                genericHighlighter.Initialize(_cubeRepairHealthPerCube,cubePart, _damageNumbers);
                cubesToRebatch.Add(cubePart);
            }

            if(cubesToRebatch.Count > 0)
            {
                _damageNumbers.RebatchCubes(cubesToRebatch);
            }

            // The cost is what the bar must gain: a part with max health 100 saved at 40 costs 60.
            RepairablePart currentProcessingData = new RepairablePart();
            currentProcessingData.SetRepairCost(cubePart.maxHealth - (int)cubeDamageData.Value);
            currentProcessingData.SetDarkener(genericHighlighter);
            _queueToProcess.AddLast(currentProcessingData);
            // Each part keeps its own node, so RemoveNodeFromQueue can unlink it without
            // searching.
            currentProcessingData.SetListNode(_queueToProcess.Last);

            genericHighlighter.OnMachinePartDarkenerDestroyed = delegate ()
            {
                RemoveNodeFromQueue(currentProcessingData);
            };
        }

        // Example with a total time of 2.0 and 0.5 per part: 3 parts need 1.5, so the interval
        // stays 0.5. For 7 parts, 3.5 would run over, so the interval becomes (2.0 - 0.5) / 6 =
        // 0.25. A single part needs no interval, since ProcessTray's loop never runs for it.
        if(_queueToProcess.Count > 0)
        {
            //Prevent healing order from being too low to be effective
            if(_cubeRepairHealthPerCube * _queueToProcess.Count < _materialRemoveTimer)
            {
                _removeCubeTimer = _cubeRepairHealthPerCube;   
            }
            else if(_queueToProcess.Count > 1)
            {
                _removeCubeTimer = (_materialRemoveTimer - _cubeRepairHealthPerCube) / (_queueToProcess.Count - 1);
            }
            UpdateMothershipInfo(cubeHealthMap);
        }
    }

    /// <summary>
    /// The bar starts at saved health for damaged parts plus max health for the rest, out of the
    /// total max health, so adding every repair cost fills it. Example: one part of max 100 saved
    /// at 40 and one undamaged part of max 50 start at 90 of 150.
    /// </summary>
    void UpdateMothershipInfo(Dictionary<uint, uint> cubeReductionMap)
    {
        int increaseHealth = 0;
        int increaseMaxHealth = 0;
        uint reductionAmount;

        HashSet<InventoryItem> mothershipMachineParts = _cubeEvents.GetPlayers();
        
        foreach(InventoryItem machinePart in mothershipMachineParts)
        {
            uint nKey = Byte3.GridKey(machinePart.gridPosition.x,machinePart.gridPosition.y,machinePart.gridPosition.z);
            reductionAmount = (uint)machinePart.maxHealth;
            uint savedHealth;
            if (cubeReductionMap.TryGetValue(nKey, out savedHealth))
            {
                reductionAmount = savedHealth;
            }
            increaseHealth += (int)reductionAmount;
            increaseMaxHealth += machinePart.maxHealth;
        } 
        GetHealthBarView().InitializeValues(increaseHealth, increaseMaxHealth);      
    }

    void RemoveNodeFromQueue(RepairablePart data)
    {
        // The callback is replaced first, so the darkener's later destruction cannot re-enter this
        // method for the same part.
        data.GetDarkener().OnMachinePartDarkenerDestroyed = delegate ()
        {
            //nothing
        };
        data.GetDarkener().InstantRepair();
        // ProcessTray already added the cost for parts whose animation has started, so only the
        // others add it here and no cost is counted twice.
        if (!data.GetDarkener().HasAnimationStarted())
        {
            GetHealthBarView().AddHealth(data.GetRepairCost());
        }
        // Moving the cursor past the node before unlinking it keeps the coroutine pointing at a
        // live node.
        if (_currentQueueNode == data.GetListNode())
        {
            _currentQueueNode = _currentQueueNode.Next;
        }
        _queueToProcess.Remove(data.GetListNode());

        if (_queueToProcess.Count == 0)
        {   
            CancelRepairProcess();
        }
    }

    /// <summary>
    /// Runs once. The coroutine starts only if the slot-loaded handler queued parts.
    /// </summary>
    void OnGameInitialized()
    {
        _gameBootstrapper.RemoveInitializedListener(new Action(OnGameInitialized));
        if (_queueToProcess.Count > 0)
        {
            StartRepairProcess();
        }
    }

    void StartRepairProcess()
    {
        TaskRunner.Instance.Run(ProcessTray(_materialRemoveTimer, new Action(OnCubePlacementStarted)), true);
    }

    /// <summary>
    /// Also runs when RemoveNodeFromQueue empties the queue: it stops the loop sound, hides the
    /// timer and notifies the completion listeners.
    /// </summary>
    void CancelRepairProcess()
    {
        SetRepairing(false);
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518537578), EventAction.PlaySound, null, null);
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518537600), EventAction.StopSound, null, null);
        GetRepairTimerDisplay().gameObject.SetActive(false);
        _repairFinishedHandler();
    }

    void OnCubePlacementStarted()
    {
        GetRepairTimerDisplay().gameObject.SetActive(true);
        _repairUpdateHandler();
    }

    /// <summary>
    /// Repairs the first part immediately. Each frame it then accumulates frame time, repairs
    /// floor(time / _removeCubeTimer) parts and keeps the remainder. With an interval of 0.25 and a
    /// 0.6-second frame, two parts are repaired and 0.1 carries over.
    /// </summary>
    IEnumerator ProcessTray(float maxDuration, Action startRepairCallback)
    {
        startRepairCallback();
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518537600), EventAction.PlaySound, null, null);
        _currentQueueNode = _queueToProcess.First;
        float time = 0;

        GetHealthBarView().AddHealth(_currentQueueNode.Value.GetRepairCost());
        _currentQueueNode.Value.GetDarkener().PlayRepairAnimation();
        _currentQueueNode = _currentQueueNode.Next;

        while (_currentQueueNode != null)
        {
            time += Time.deltaTime;

            int particlePerCube = Mathf.FloorToInt(time / _removeCubeTimer);

            for (int i = 0; i < particlePerCube && _currentQueueNode != null; i++)
            {
                GetHealthBarView().AddHealth(_currentQueueNode.Value.GetRepairCost());
                _currentQueueNode.Value.GetDarkener().PlayRepairAnimation();
                _currentQueueNode = _currentQueueNode.Next;

            }

            if (particlePerCube > 0)
            {
                
                time -= particlePerCube * _removeCubeTimer;
            }

            yield return null;
        }
    }

    float _materialRemoveTimer;
    float _cubeRepairHealthPerCube;
    float _removeCubeTimer;
    /// <summary>
    /// Damaged parts in repair order. _currentQueueNode is the next part to animate, and becomes
    /// null once all have started.
    /// </summary>
    LinkedList<RepairablePart> _queueToProcess;
    LinkedListNode<RepairablePart> _currentQueueNode;
    /// <summary>
    /// Saved health by grid key. It is null until the repair data answer arrives.
    /// </summary>
    Dictionary<uint, uint> _cubeDamageMap;
    Action _repairUpdateHandler;
    Action _repairFinishedHandler;
    MothershipHealthBarView _mothershipHealthBarView;
    RepairTimerDisplay _repairTimerDisplay;
    bool _isRepairingCubes;

    /// <summary>
    /// Per-part repair record: the darkener, the part's own list node, and the health to add to the
    /// bar.
    /// </summary>
    private sealed class RepairablePart
    {
        public MachinePartDarkener GetDarkener()
        {
            return _darkener;
        }

        public void SetDarkener(MachinePartDarkener darkener)
        {
            _darkener = darkener;
        }

        public LinkedListNode<RepairablePart> GetListNode()
        {
            return _node;
        }

        public void SetListNode(LinkedListNode<RepairablePart> node)
        {
            _node = node;
        }

        public int GetRepairCost()
        {
            return _repairCost;
        }

        public void SetRepairCost(int repairCost)
        {
            _repairCost = repairCost;
        }

        MachinePartDarkener _darkener;
        LinkedListNode<RepairablePart> _node;
        int _repairCost;
    }
}
