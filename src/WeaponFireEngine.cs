/*
 * Decides when each machine's weapons may fire and how long they then cool down. Weapon timing
 * nodes are grouped by machine id into a WeaponGroup that counts working weapons per item
 * descriptor and holds the selected item with its lock and cooldown timings, while
 * _descriptorsToNode keeps one node per descriptor for reading timing settings. Fire press and
 * release lead to TryToFireWithEnergy, which checks the lock timer and then the power bar before
 * signalling ready and adding the cooldown. UpdateCoolDownRateForAllShips recomputes that cooldown
 * whenever counts, selection, misfire debuff or loaded timings change, and Tick runs the lock and
 * debuff timers down.
 */
using Svelto.ES;
using Svelto.Observer;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Svelto.Context;
using Svelto.IoC;
using Svelto.Ticker;
using Simulation;

sealed class WeaponFireEngine : INodeEngine<INode>, INodesEngine, IDependencyInjectable, IWaitForFrameworkDestruction, ITickable
{
    private WeaponReadyObservable _readyNotify;
    private WeaponNoFireObservable _noFireNotify;
    private IPowerBarDataComponent _powerBar;
    /// <summary>
    /// Holds a future Time.time deadline: the "cannot fire yet" notice goes out at most once per
    /// 0.2 seconds.
    /// </summary>
    private float _lastTimeFiringWhenNoFire;
    /// <summary>
    /// Deadline throttling the not-enough-power sound to at most once per 0.2 seconds.
    /// </summary>
    private float _lastTimeFiringWhenNoPower;
    private FirePressedObserver _smartFirePressedObserver;
    private CounterObserver _smartFireReleasedObserver;

    /// <summary>
    /// Keyed by node ID so the health and misfire callbacks, which only get an id, can find their
    /// node.
    /// </summary>
    private Dictionary<int, WeaponFireTimingNode> _weaponFireTimingNodeDictionary = new Dictionary<int, WeaponFireTimingNode>(200);
    /// <summary>
    /// Keyed by machine id; WeaponDescriptorChanged uses the inventory entity id as the same key.
    /// </summary>
    private Dictionary<int, WeaponGroup> _machineIdsToEnergyFireState = new Dictionary<int, WeaponGroup>(24);
    /// <summary>
    /// One node per descriptor, shared by all machines; its fireTiming and fire cost stand for
    /// every weapon of that kind.
    /// </summary>
    private Dictionary<ItemDescriptor, WeaponFireTimingNode> _descriptorsToNode = new Dictionary<ItemDescriptor, WeaponFireTimingNode>(5);

    /// <summary>
    /// The sound plays once, then stays muted until a fire check finds enough power.
    /// </summary>
    private bool _playNotEnoughPowerAudio = true;

    public WeaponFireEngine(WeaponReadyObservable readyObserver, WeaponNoFireObservable noFireObserver, FirePressedObserver firePressedObserver, CounterObserver fireReleasedObserver)
    {
        _readyNotify = readyObserver;
        _noFireNotify = noFireObserver;
        _smartFirePressedObserver = firePressedObserver;
        _smartFireReleasedObserver = fireReleasedObserver;

        // Both actions are removed again in OnFrameworkDestroyed.
        _smartFirePressedObserver.AddAction(DispatchOnFirePressed);
        _smartFireReleasedObserver.AddAction(DispatchOnFireReleased);
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        Inventory.AddItemHandler(WeaponDescriptorChanged);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        Inventory.RemoveItemHandler(WeaponDescriptorChanged);

        _smartFirePressedObserver.RemoveAction(DispatchOnFirePressed);
        _smartFireReleasedObserver.RemoveAction(DispatchOnFireReleased);
    }

    [Inject]
    internal ItemEventHub Inventory { set; get; }

    [Inject]
    internal PowerAccounting PowerAccounting { set; get; }

    public System.Type[] AcceptedNodes()
    {
        return new[] {typeof(WeaponFireTimingNode), typeof(PowerBarNode), typeof(SmartWeaponFireNode)};
    }

    public void Add(INode node)
    {
        if (node is WeaponFireTimingNode)
        {
            var timings = node as WeaponFireTimingNode;
            int machineId = timings.weaponOwner.machineId;

            // Dictionary.Add throws if a node with the same ID is added twice.
            _weaponFireTimingNodeDictionary.Add(timings.ID, timings);
            timings.healthStatusComponent.weaponDestroyed.subscribers += OnWeaponDestroyed;
            timings.healthStatusComponent.weaponEnabled.subscribers += OnWeaponEnabled;
            timings.fireTiming.timingsLoaded.subscribers += OnWeaponTimingsLoaded;

            WeaponGroup energyFireState = null;
            // The group is created when a machine's first weapon arrives, taking that weapon's
            // ownership flag.
            if (!_machineIdsToEnergyFireState.TryGetValue(machineId, out energyFireState))
            {
                energyFireState = new WeaponGroup(timings.weaponOwner.weaponOwnedByMe);
                _machineIdsToEnergyFireState[machineId] = energyFireState;
            }

            ItemDescriptor itemDescriptor = timings.itemDescriptorComponent.itemDescriptor;
            // Only the first node seen for a descriptor becomes its representative.
            if (!_descriptorsToNode.ContainsKey(itemDescriptor))
            {
                _descriptorsToNode.Add(itemDescriptor, timings);
            }

            // The first weapon of a descriptor registers it with a count of 1; on an AI-owned
            // machine that descriptor is also selected.
            if (energyFireState.WeaponsReloadTimings.ContainsKey(itemDescriptor))
            {
                energyFireState.WeaponsReloadTimings[itemDescriptor]++;
                energyFireState.WeaponsFireTimings[itemDescriptor].Add(timings);
            }
            else
            {
                energyFireState.RegisterItem(itemDescriptor, 1);
                energyFireState.WeaponsFireTimings[itemDescriptor].Add(timings);
                if (timings.weaponOwner.ownedByAi)
                    energyFireState.SelectItem(itemDescriptor);
            }

            UpdateCoolDownRateForAllShips(energyFireState);
        }
        else if (node is PowerBarNode)
        {
            // Only one power bar is kept; the last one added wins.
            _powerBar = (node as PowerBarNode).powerBarDataComponent;
        }
        else if (node is SmartWeaponFireNode)
        {
            var smartFireNode = node as SmartWeaponFireNode;
            smartFireNode.misfireComponent.weaponMisfired.subscribers += OnWeaponMisfired;
        }
    }

    private void OnWeaponEnabled(IWeaponHealthStatusComponent a, int id)
    {
        WeaponFireTimingNode firingNode = _weaponFireTimingNodeDictionary[id];
        ItemDescriptor itemDescriptor = firingNode.itemDescriptorComponent.itemDescriptor;
        int machineId = firingNode.weaponOwner.machineId;
        WeaponGroup theEnergyFireState = _machineIdsToEnergyFireState[machineId];

        // Re-enabled weapons count again, which changes the groupFirePeriod entry used for the
        // cooldown.
        if (theEnergyFireState.WeaponsReloadTimings.ContainsKey(itemDescriptor))
        {
            theEnergyFireState.WeaponsReloadTimings[itemDescriptor]++;
        }
        else
        {
            theEnergyFireState.WeaponsReloadTimings.Add(itemDescriptor, 1);
        }

        UpdateCoolDownRateForAllShips(theEnergyFireState);
    }

    private void OnWeaponDestroyed(IWeaponHealthStatusComponent a, int id)
    {
        WeaponFireTimingNode firingNode = _weaponFireTimingNodeDictionary[id];
        ItemDescriptor itemDescriptor = firingNode.itemDescriptorComponent.itemDescriptor;
        int machineId = firingNode.weaponOwner.machineId;
        WeaponGroup theEnergyFireState = _machineIdsToEnergyFireState[machineId];

        // A destroyed weapon stops counting toward the working weapons used in the groupFirePeriod
        // lookup.
        theEnergyFireState.WeaponsReloadTimings[itemDescriptor]--;

        UpdateCoolDownRateForAllShips(theEnergyFireState);
    }

    public void Remove(INode node)
    {
        if (node is WeaponFireTimingNode)
        {
            var timings = node as WeaponFireTimingNode;
            timings.healthStatusComponent.weaponDestroyed.subscribers -= OnWeaponDestroyed;
            timings.healthStatusComponent.weaponEnabled.subscribers -= OnWeaponEnabled;
            timings.fireTiming.timingsLoaded.subscribers -= OnWeaponTimingsLoaded;
            ItemDescriptor itemDescriptor = timings.itemDescriptorComponent.itemDescriptor;
            int machineId = timings.weaponOwner.machineId;

            _weaponFireTimingNodeDictionary.Remove(timings.ID);

            WeaponGroup theEnergyFireState;
            if (_machineIdsToEnergyFireState.TryGetValue(machineId, out theEnergyFireState))
            {
                // A destroyed weapon was already subtracted in OnWeaponDestroyed, so it is only
                // subtracted here if still alive, to avoid counting it twice.
                if (!timings.healthStatusComponent.isDestroyed)
                    theEnergyFireState.WeaponsReloadTimings[itemDescriptor]--;
                theEnergyFireState.WeaponsFireTimings[itemDescriptor].UnorderredRemove(timings);

                // When this machine has no weapons of the descriptor left, its whole group is
                // dropped if all lists are empty, and the descriptor's representative is re-picked
                // from any remaining node of that descriptor on any machine.
                if (theEnergyFireState.WeaponsFireTimings[itemDescriptor].Count == 0)
                {
                    if (theEnergyFireState.WeaponsFireTimings.Values.All(weapons => weapons.Count == 0))
                    {
                        theEnergyFireState.WeaponsReloadTimings.Remove(itemDescriptor);
                        _machineIdsToEnergyFireState.Remove(machineId);
                    }
                    _descriptorsToNode.Remove(itemDescriptor);
                    foreach (var otherTimings in _weaponFireTimingNodeDictionary.Values)
                    {
                        if (otherTimings.itemDescriptorComponent.itemDescriptor == itemDescriptor)
                        {
                            _descriptorsToNode.Add(itemDescriptor, otherTimings);
                            break;
                        }
                    }
                }
            }
        }
        else if (node is PowerBarNode)
        {
            _powerBar = null;
        }
        else if (node is SmartWeaponFireNode)
        {
            var smartFireNode = node as SmartWeaponFireNode;
            smartFireNode.misfireComponent.weaponMisfired.subscribers -= OnWeaponMisfired;
        }
    }

    public void Tick(float deltaSec)
    {
        // Only the selected item's timers run, so other items' lock timers pause while they are
        // not selected.
        foreach (var mostRecentFinerSlami in _machineIdsToEnergyFireState)
        {
            WeaponGroup theEnergyFireState = mostRecentFinerSlami.Value;
            var fireState = theEnergyFireState;
            var currentItemForShooting = theEnergyFireState.GetCurrentItem();

            if (currentItemForShooting != null && fireState.PrimaryWeaponsLockedTiming.ContainsKey(currentItemForShooting))
            {
                // The lock is not clamped at zero. For example, 0.05 left and a 0.1 second tick
                // gives -0.05, and a shot with cooldown 0.5 then sets it to 0.45.
                if (fireState.PrimaryWeaponsLockedTiming[currentItemForShooting] > 0f)
                {
                    fireState.PrimaryWeaponsLockedTiming[currentItemForShooting] -= deltaSec;
                }
                var timingInfo = fireState.ItemStates[currentItemForShooting];
                // offsetX is the misfire debuff time left and offsetY the extra cooldown fraction;
                // when the time runs out both reset and the cooldown is recomputed.
                if (timingInfo.offsetX > 0f)
                {
                    timingInfo.offsetX -= deltaSec;
                    if (timingInfo.offsetX <= 0)
                    {
                        timingInfo.offsetX = 0f;
                        timingInfo.offsetY = 0f;
                        UpdateCoolDownRateForAllShips(fireState);
                    }
                }
            }
        }
    }

    private void OnWeaponMisfired(IMisfireComponent misfireComponent, int id)
    {
        WeaponFireTimingNode firingNode;
        WeaponGroup fireState;
        // Misfires from unknown nodes or machines are ignored.
        if (_weaponFireTimingNodeDictionary.TryGetValue(id, out firingNode) && _machineIdsToEnergyFireState.TryGetValue(firingNode.weaponOwner.machineId, out fireState))
        {
            var itemDescriptor = firingNode.itemDescriptorComponent.itemDescriptor;
            if (misfireComponent.misfireDebuffDuration > 0)
            {
                SpawnSettings timingInfo;

                // columnCount is reset by each successful shot and raised here, so only one
                // misfire stacks per shot.
                if (fireState.ItemStates.TryGetValue(itemDescriptor, out timingInfo) && timingInfo.columnCount == 0)
                {
                    float totalDebuffTime = timingInfo.offsetY;
                    
                    // The old debuff carries over in proportion to its time left. With duration 4,
                    // 2 seconds left, offsetY 0.3 and penalty 0.2: 0.2 + 0.5 × 0.3 = 0.35, capped
                    // at stacks × penalty (3 × 0.2 = 0.6), and the timer restarts at 4.
                    float timeLeft = timingInfo.offsetX /  misfireComponent.misfireDebuffDuration;

                    totalDebuffTime = misfireComponent.coolDownPenalty + timeLeft * totalDebuffTime;
                    
                    timingInfo.offsetX = misfireComponent.misfireDebuffDuration;

                    var localReloadCount = fireState.WeaponsReloadTimings[itemDescriptor];
                    float maxDebuff = misfireComponent.misfireDebuffMaxStacks * misfireComponent.coolDownPenalty ;
                    if (totalDebuffTime > maxDebuff)
                        totalDebuffTime = maxDebuff;
                    timingInfo.offsetY = totalDebuffTime;
                    timingInfo.columnCount++;

                    UpdateCoolDownRateForAllShips(fireState);
                }
            }
        }
    }

    private void OnWeaponTimingsLoaded(IFireTimingComponent a, ItemDescriptor _itemDescriptor)
    {
        // Timings may belong to a representative shared by several machines, so every group is
        // recomputed.
        foreach (var fireState in _machineIdsToEnergyFireState)
        {
            UpdateCoolDownRateForAllShips(fireState.Value);
        }
    }

    void WeaponDescriptorChanged(int entityId, ItemDescriptor itemDescriptor)
    {
        WeaponGroup fireState;
        
        // An inventory selection for an unknown id creates a group owned by this player with a
        // count of 0, which blocks firing until weapons are counted.
        if (!_machineIdsToEnergyFireState.TryGetValue(entityId, out fireState))
        {
            fireState = new WeaponGroup(true);
            fireState.RegisterItem(itemDescriptor, 0);
            _machineIdsToEnergyFireState.Add(entityId, fireState);
        }

        fireState.SelectItem(itemDescriptor);
        
        UpdateCoolDownRateForAllShips(fireState);
    }

    private void DispatchOnFirePressed(ref int ID)
    {
        WeaponGroup theEnergyFireState;
        
        // TeslaRam items do not fire on press; they only fire on release, while other items fire
        // on both.
        if (_machineIdsToEnergyFireState.TryGetValue(ID, out theEnergyFireState) && theEnergyFireState.GetCurrentItem() != null && theEnergyFireState.GetCurrentItem().itemCategory != ItemCategory.TeslaRam)
        {
            TryToFireWithEnergy(ID, theEnergyFireState);
        }
    }

    private void DispatchOnFireReleased(ref int ID)
    {
        WeaponGroup theEnergyFireState;

        if (_machineIdsToEnergyFireState.TryGetValue(ID, out theEnergyFireState))
        {
            TryToFireWithEnergy(ID, theEnergyFireState);
        }
    }

    void TryToFireWithEnergy(int ID, WeaponGroup theEnergyFireState)
    {
        WeaponFireTimingNode firingNode;
        // The order matters: the power check, which can play an animation and a sound, runs only
        // after the lock has expired.
        if (_machineIdsToEnergyFireState.TryGetValue(ID, out theEnergyFireState) 
            && theEnergyFireState.GetCurrentItem() != null
            && _descriptorsToNode.TryGetValue(theEnergyFireState.GetCurrentItem(), out firingNode)
            && theEnergyFireState.WeaponsReloadTimings[theEnergyFireState.GetCurrentItem()] > 0
            && FireWillCauseDelayBetweenShots(firingNode, theEnergyFireState, ID)
            && !FireWillCausePowerChange(firingNode, theEnergyFireState))
        {
            _readyNotify.Dispatch(ref ID);
            var timingInfo = theEnergyFireState.ItemStates[theEnergyFireState.GetCurrentItem()];
            ItemDescriptor itemDescriptor = theEnergyFireState.GetCurrentItem();
            // Adding the cooldown to the lock, rather than setting it, keeps any overshoot from
            // Tick.
            float totalCoolDown = theEnergyFireState.PrimaryWeaponsBlockedTiming[itemDescriptor];
            theEnergyFireState.PrimaryWeaponsLockedTiming[itemDescriptor] += totalCoolDown;
            if (theEnergyFireState.IsActive())
            {
                PowerAccounting.UpdateItemEvent(itemDescriptor, totalCoolDown);
            }

            // Clears the misfire counter so the next misfire can stack again.
            timingInfo.columnCount = 0;
        }
    }

    private bool FireWillCausePowerChange(WeaponFireTimingNode firingNode, WeaponGroup theEnergyFireState)
    {
        // The cost is read from the descriptor's representative node.
        float energyCost = firingNode.weaponFireCostComponent.weaponFireCost;

        // Groups whose IsActive is false skip the power check and always pass.
        if (theEnergyFireState.IsActive())
        {
            if (_powerBar.powerValue - energyCost < 0f)
            {
                if (theEnergyFireState.IsActive())
                {
                    PowerAccounting.NotEnoughPower(theEnergyFireState.GetCurrentItem());
                }

                _powerBar.PlayNotEnoughPowerAnimation();

                // The sound needs a shortfall over 10% of the cost: with cost 50, power 47 gives
                // -3, which is not below -5, so no sound; power 40 gives -10, so the sound plays.
                if (Time.time >= _lastTimeFiringWhenNoPower && _powerBar.powerValue - energyCost < -(energyCost / 100) * 10)
                {
                    if (_playNotEnoughPowerAudio)
                    {
                        Fabric.EventManager.Instance.PostEvent("not_enough_power", Fabric.EventAction.PlaySound);
                        _playNotEnoughPowerAudio = false;
                    }
                    _lastTimeFiringWhenNoPower = Time.time + 0.2f;
                }

                return true;
            }

            // Enough power re-arms the not-enough-power sound.
            _playNotEnoughPowerAudio = true;
        }

        return false;
    }

    private bool FireWillCauseDelayBetweenShots(WeaponFireTimingNode firingNode, WeaponGroup theEnergyFireState, int ID)
    {
        // A lock at or below zero means the weapon is ready; the no-fire deadline moves 0.2
        // seconds ahead so no notice follows right after a shot.
        if (theEnergyFireState.PrimaryWeaponsLockedTiming[theEnergyFireState.GetCurrentItem()] <= 0f)
        {
            if (theEnergyFireState.IsActive())
            {
                _lastTimeFiringWhenNoFire = Time.time + 0.2f;
            }

            return true;
        }

        // Still locked: an active group sends the no-fire notice with the node ID, throttled to
        // once per 0.2 seconds.
        if (theEnergyFireState.IsActive() && Time.time >= _lastTimeFiringWhenNoFire)
        {
            int nodeId = firingNode.ID;
            _noFireNotify.Dispatch(ref nodeId);
            _lastTimeFiringWhenNoFire = Time.time + 0.2f;
            return false;
        }

        return false;
    }

    private void UpdateCoolDownRateForAllShips(WeaponGroup theEnergyFireState)
    {
        if (theEnergyFireState.GetCurrentItem() != null && _descriptorsToNode.ContainsKey(theEnergyFireState.GetCurrentItem()))
        {
            WeaponFireTimingNode firingNode = _descriptorsToNode[theEnergyFireState.GetCurrentItem()];
            var firingTimings = firingNode.fireTiming;
            float coolDownRate = firingTimings.delayBetweenShots;
            ItemDescriptor keyToDictionaries = theEnergyFireState.GetCurrentItem();

            if (firingTimings.groupFirePeriod != null)
            {
                // The delay is scaled by the groupFirePeriod entry for the working-weapon count,
                // clamped to the array. For example, 3 working weapons and 2 entries use index 1,
                // and 0 weapons use index 0.
                if (theEnergyFireState.WeaponsReloadTimings.ContainsKey(keyToDictionaries))
                {
                    int localReloadCount = theEnergyFireState.WeaponsReloadTimings[keyToDictionaries];
                    localReloadCount = Mathf.Min(localReloadCount, firingTimings.groupFirePeriod.Length);
                    coolDownRate *= firingTimings.groupFirePeriod[Mathf.Max(0, localReloadCount - 1)];
                }
            }
            
            SpawnSettings timingInfo = theEnergyFireState.ItemStates[keyToDictionaries];
            // The misfire debuff lengthens the cooldown: a delay of 0.5 with offsetY 0.35 gives
            // 0.675 seconds.
            var totalCoolDownRate = coolDownRate * (1f + timingInfo.offsetY);
            theEnergyFireState.PrimaryWeaponsBlockedTiming[keyToDictionaries] = totalCoolDownRate;
            var list = theEnergyFireState.WeaponsFireTimings[keyToDictionaries];

            for (int i = 0; i < list.Count; i++)
            {
                // Every weapon of this descriptor on this machine gets the same cooldown.
                list[i].weaponCooldownComponent.weaponCooldown = totalCoolDownRate;
            }
        }
    }
}
