/*
 * Runs a shield lifecycle every tick. Vehicles whose activation was requested become active.
 * Active shields raise a warning, then deactivate once their active duration passes. Deactivated
 * shields count up a recharge timer until the recharge time, when the shield entity goes back to
 * one of two named pools. State is kept in per-phase lists of nodes, and removals are buffered and
 * applied after each loop so no list changes while it is being iterated.
 */
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class ShieldRechargeEngine : IEngine, IQueryableNodeEngine, ITickable
{
    IEngineNodeDB _nodesDB;
    ShieldEntityPool _shieldPool;

    readonly FasterList<VehicleNode> _activeShields = new FasterList<VehicleNode>();
    readonly FasterList<VehicleNode> _expiredShields = new FasterList<VehicleNode>();
    readonly FasterList<VehicleNode> _rechargingShields = new FasterList<VehicleNode>();
    readonly FasterList<VehicleNode> _rechargedShields = new FasterList<VehicleNode>();
    /// <summary>
    /// Holds the nodes already sent the expiring event, so that event fires once per activation; a
    /// node is removed from this set when its shield expires.
    /// </summary>
    readonly HashSet<VehicleNode> _warnedShields = new HashSet<VehicleNode>();

    IEngineNodeDB IQueryableNodeEngine.nodesDB
    {
        set { _nodesDB = value; }
    }

    [Inject]
    internal ShieldEntityPool ShieldPool
    {
        private get { return _shieldPool; }
        set { _shieldPool = value; }
    }

    public void Tick(float deltaSec)
    {
        // The order matters: a shield activated this tick is checked against its timers in the
        // same tick, and expired nodes are removed before recharging runs.
        ActivateRequestedShields();
        UpdateActiveShields();
        RemoveExpiredShields();
        UpdateRechargingShields();
    }

    void ActivateRequestedShields()
    {
        FasterReadOnlyListCast<INode, VehicleNode> nodes = _nodesDB.QueryNodes<VehicleNode>();
        FasterListEnumeratorCast<VehicleNode, INode> enumerator = nodes.GetEnumerator();

        while (enumerator.MoveNext())
        {
            VehicleNode node = enumerator.Current;

            if (node.ShieldActivation.activationRequested)
            {
                // Clearing the request flag keeps the node from being added again on the next
                // tick.
                node.ShieldActivation.activationRequested = false;
                node.ShieldTimer.activationTime = Time.time;
                _activeShields.Add(node);

                int id = node.ID;
                node.Health.onShieldActivated.Dispatch(ref id);
            }
        }
    }

    void UpdateActiveShields()
    {
        for (int i = 0; i < _activeShields.Count; i++)
        {
            VehicleNode node = _activeShields[i];
            float activationTime = node.ShieldTimer.activationTime;
            float elapsed = Time.time - activationTime;

            // Because of the else-if, the tick that sends the warning cannot also deactivate the
            // shield. Example: with warningTime 3 and activeDuration 5, the warning fires at 3
            // seconds elapsed. From then on the first test fails, and the shield deactivates at 5.
            if (elapsed >= node.Health.warningTime && _warnedShields.Contains(node) == false)
            {
                _warnedShields.Add(node);

                int id = node.ID;
                node.Health.onShieldExpiring.Dispatch(ref id);
            }
            else if (elapsed >= node.Input.activeDuration)
            {
                // The node stays in the active list until RemoveExpiredShields runs after this
                // loop.
                _expiredShields.Add(node);

                int id = node.ID;
                node.Health.onShieldDeactivated.Dispatch(ref id);

                _rechargingShields.Add(node);
            }
        }
    }

    void RemoveExpiredShields()
    {
        for (int i = 0; i < _expiredShields.Count; i++)
        {
            VehicleNode node = _expiredShields[i];
            _activeShields.Remove(node);
            _warnedShields.Remove(node);
        }

        _expiredShields.Clear();
    }

    void UpdateRechargingShields()
    {
        for (int i = 0; i < _rechargingShields.Count; i++)
        {
            VehicleNode node = _rechargingShields[i];
            RechargeTimer timer = node.RechargeTimer;

            // Example: with rechargeTime 2 and a steady deltaTime of 0.5, the timer reaches 2
            // after four ticks, and the fifth tick recycles the shield.
            if (timer.GetValue() < node.Health.rechargeTime)
            {
                timer.SetValue(timer.GetValue() + Time.deltaTime);
            }
            else
            {
                ShieldEntity shield = node.Targeting.shieldEntity;

                // Local and non-local shields go back to different named pools.
                if (node.Movement.isLocal)
                    ShieldPool.Recycle(shield, StringResolver.ResolveString(1518559304));
                else
                    ShieldPool.Recycle(shield, StringResolver.ResolveString(1518560417));

                // Resets the timer to zero and clears shieldActive before the node leaves the
                // recharge list.
                timer.SetValue(0f);
                node.Targeting.shieldActive = false;
                _rechargedShields.Add(node);
            }
        }

        RemoveRechargedShields();
    }

    void RemoveRechargedShields()
    {
        for (int i = 0; i < _rechargedShields.Count; i++)
            _rechargingShields.Remove(_rechargedShields[i]);

        _rechargedShields.Clear();
    }
}
