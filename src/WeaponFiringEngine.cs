/*
 * Tracks the weapon nodes of each machine id, grouped by item descriptor. For the machine's
 * current item it builds a firing order that alternates between weapons on the left and right of
 * their average position, measured along the machine's right axis. Node add and remove events and
 * weapon enable and destroy events update the per-item groups, and item designation changes from
 * ItemEventHub rebuild the order. Each shot about to be fired, each misfire and each swap advances
 * a cyclic index into the order and dispatches nextElegibleWeaponToFire on the chosen weapon. A
 * misfire, and the weapon-ready observer, also dispatch shotIsReadyToFire on the current weapon.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.Context;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Observer;
using UnityEngine;

/// <summary>
/// Keeps, per machine, the weapons that use the currently selected item and builds
/// a firing order from them that alternates between the left and right side of the
/// machine.  Each time a shot is fired, misfired or the weapon is swapped, the next
/// weapon in that order is told that it is allowed to fire.
/// </summary>
sealed class WeaponFiringEngine : INodeEngine<INode>,
                                IDependencyInjectable,
                                IWaitForFrameworkDestruction,
                                IEngine,
                                INodesEngine,
                                IQueryableNodeEngine
{
    /// <summary>
    /// The observers are kept so that the actions added in the constructor can be removed on
    /// framework destruction.
    /// </summary>
    WeaponReadyObserver weaponReadyObserver;
    FiringObserver onWeaponSwapObserver;
    /// <summary>
    /// Maps a machine id to its weapon groups and firing state. An entry is created either by the
    /// first weapon node of a machine or by a designation update for a machine that is not yet
    /// stored.
    /// </summary>
    Dictionary<int, MachineGroup> playerDatas = new Dictionary<int, MachineGroup>();

    public WeaponFiringEngine(WeaponReadyObserver weaponReadyObserver, 
                              FiringObserver onWeaponSwapObserver)
    {
        this.weaponReadyObserver = weaponReadyObserver;
        this.onWeaponSwapObserver = onWeaponSwapObserver;

        // These are subscribed in the constructor, while the ItemDatabase handlers wait for
        // injection because ItemDatabase is an injected property.
        weaponReadyObserver.AddAction(this.OnWeaponReady);
        onWeaponSwapObserver.AddAction(OnWeaponSwap);
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        ItemDatabase.AddItemHandler(OnWeaponDesignationUpdated);
        // Both item events go to the same handler, which rebuilds the firing order for that
        // machine.
        ItemDatabase.AddItemChangeHandler(OnWeaponDesignationUpdated);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        ItemDatabase.RemoveItemHandler(OnWeaponDesignationUpdated);
        ItemDatabase.RemoveItemChangeHandler(OnWeaponDesignationUpdated);

        weaponReadyObserver.RemoveAction(this.OnWeaponReady);
        onWeaponSwapObserver.RemoveAction(OnWeaponSwap);
    }

    [Inject]
    internal GameObjectMap GameObjectMap { private get; set; }

    [Inject]
    internal ItemEventHub ItemDatabase { get; set; }

    public IEngineNodeDB nodesDB { private get; set; }

    IEngineNodeDB NodesDB { get { return nodesDB; } }

    /// <summary>
    /// Only these two node types reach Add and Remove, and each branch below handles one of them.
    /// </summary>
    public Type[] AcceptedNodes() { return new Type[] { typeof(NextWeaponToFireNode), typeof(HardwareHealthStatusNode) }; }

    public void Add(INode node)
    {
        if (node is NextWeaponToFireNode)
        {
            var newNode = node as NextWeaponToFireNode;

            var key = newNode.ownerComponent.machineId;
            MachineGroup playerValues;
            if (playerDatas.TryGetValue(key, out playerValues) == false)
            {
                playerValues = new MachineGroup();
                playerDatas[key] = playerValues;
            }

            // Puts the weapon in the bucket for its own item. For an AI owner, that item then
            // becomes the machine's current item.
            var itemDescriptor = PlayerNodeAdded(newNode, playerValues);

            if (newNode.ownerComponent.ownedByAi)
            {
                playerValues.SetCurrentItem(itemDescriptor);
            }

            // The order is rebuilt only when the new weapon belongs to the current item. A weapon
            // for another item waits in its bucket until that item is designated.
            if (playerValues.GetCurrentItem() != null && playerValues.GetCurrentItem().Equals(itemDescriptor))
            {
                OnWeaponDesignationUpdated(key, playerValues.GetCurrentItem());
            }

            // These handlers are subscribed per node, so Remove must unsubscribe the same ones.
            newNode.misfireComponent.weaponMisfired.subscribers += OnWeaponMisfired;
            newNode.shootingComponent.shotIsGoingToBeFired.subscribers += OnFiringNextShot;
        }
        else if (node is HardwareHealthStatusNode)
        {
            var healthNode = node as HardwareHealthStatusNode;
            healthNode.healthStatusComponent.weaponEnabled.subscribers += OnWeaponEnabled;
            healthNode.healthStatusComponent.weaponDestroyed.subscribers += OnWeaponDestroy;
        }
    }

    static ItemDescriptor PlayerNodeAdded(NextWeaponToFireNode newNode, MachineGroup playerValues)
    {
        var currentDesignation = newNode.itemDescriptorComponent.itemDescriptor;
        Dictionary<int, NextWeaponToFireNode> dictionary;
        if (playerValues.weaponsByItem.TryGetValue(currentDesignation, out dictionary) == false)
        {
            dictionary = new Dictionary<int, NextWeaponToFireNode>();
            playerValues.weaponsByItem[currentDesignation] = dictionary;
        }

        // Dictionary.Add throws if the same node ID is added twice under one item.
        dictionary.Add(newNode.ID, newNode);
        return currentDesignation;
    }

    public void Remove(INode node)
    {
        if (node is NextWeaponToFireNode)
        {
            var playerNode = node as NextWeaponToFireNode;
            var key = playerNode.ownerComponent.machineId;

            // The machine may be absent here; the event handlers are unsubscribed either way.
            if (playerDatas.ContainsKey(key))
            {
                var playerValues = playerDatas[key];

                var currentDesignation = playerNode.itemDescriptorComponent.itemDescriptor;
                if (playerValues.weaponsByItem.ContainsKey(currentDesignation))
                {
                    // Only the bucket changes here. allWeapons and firingOrder keep the node until
                    // the next designation update rebuilds them.
                    playerValues.weaponsByItem[currentDesignation].Remove(playerNode.ID);

                    // Empty buckets are dropped, so weaponsByItem here only keeps items that still
                    // have weapons.
                    if (playerValues.weaponsByItem[currentDesignation].Count == 0)
                    {
                        playerValues.weaponsByItem.Remove(currentDesignation);
                    }
                }
            }

            playerNode.misfireComponent.weaponMisfired.subscribers -= OnWeaponMisfired;
            playerNode.shootingComponent.shotIsGoingToBeFired.subscribers -= OnFiringNextShot;
        }
        else if (node is HardwareHealthStatusNode)
        {
            var newNode = node as HardwareHealthStatusNode;
            newNode.healthStatusComponent.weaponEnabled.subscribers -= OnWeaponEnabled;
            newNode.healthStatusComponent.weaponDestroyed.subscribers -= OnWeaponDestroy;
        }
    }

    void OnWeaponMisfired(IMisfireComponent component, int weaponId)
    {
        NextWeaponToFireNode weaponNode;

        // The event carries a weapon id. The node query finds the weapon's machine, and ids with
        // no node are ignored.
        if (NodesDB.QueryNode(weaponId, out weaponNode))
        {
            var machineId = weaponNode.ownerComponent.machineId;

            MachineGroup playerValues;
            if (playerDatas.TryGetValue(machineId, out playerValues))
            {
                // Moves to the next weapon in the order and tells it that its shot is ready, so a
                // misfire passes the turn straight on.
                SetNextElegibleWeaponToFireNode(playerValues);
                var firedNode = playerValues.GetCurrentWeapon().ID;
                playerValues.GetCurrentWeapon().shootingComponent.shotIsReadyToFire.Dispatch(ref firedNode);
            }
        }
    }

    void OnFiringNextShot(IShootingComponent shootingComponent, int weaponId)
    {
        NextWeaponToFireNode weaponNode;

        if (NodesDB.QueryNode(weaponId, out weaponNode))
        {
            var machineId = weaponNode.ownerComponent.machineId;

            MachineGroup playerValues;
            // Advances the order before the shot goes out, so that the following turn belongs to
            // the next weapon.
            if (playerDatas.TryGetValue(machineId, out playerValues))
                SetNextElegibleWeaponToFireNode(playerValues);
        }
    }

    void OnWeaponEnabled(IWeaponHealthStatusComponent weaponHealthStatusComponent, int weaponId)
    {
        NextWeaponToFireNode weaponNode;

        if (NodesDB.QueryNode(weaponId, out weaponNode))
        {
            var machineId = weaponNode.ownerComponent.machineId;
            var weaponDesignation = weaponNode.itemDescriptorComponent.itemDescriptor;

            var machinePlayerValues = playerDatas[machineId];
            // Expects the machine and its bucket for this item to exist and the weapon to be
            // absent from the bucket, as after OnWeaponDestroy, which removes the id but keeps the
            // bucket. Add throws on a duplicate id, and the indexers throw on a missing machine or
            // bucket.
            machinePlayerValues.weaponsByItem[weaponDesignation].Add(weaponId, weaponNode);

            // Equals is called on the weapon's descriptor, so a null current item simply compares
            // unequal and nothing is rebuilt.
            if (weaponDesignation.Equals(machinePlayerValues.GetCurrentItem()))
            {

                OnWeaponDesignationUpdated(machineId, weaponDesignation);
            }
        }
    }

    void OnWeaponDestroy(IWeaponHealthStatusComponent weaponHealthStatusComponent, int weaponId)
    {
        NextWeaponToFireNode weaponNode;

        if (NodesDB.QueryNode(weaponId, out weaponNode))
        {
            var machineId = weaponNode.ownerComponent.machineId;
            var weaponDesignation = weaponNode.itemDescriptorComponent.itemDescriptor;

            var machinePlayerValues = playerDatas[machineId];
            // Unlike Remove, this keeps an emptied bucket, which lets OnWeaponEnabled add the
            // weapon back later.
            machinePlayerValues.weaponsByItem[weaponDesignation].Remove(weaponId);

            if (weaponDesignation.Equals(machinePlayerValues.GetCurrentItem()))
            {
                // Rebuilds the order without the destroyed weapon. If the bucket is now empty, the
                // order ends up empty and the current weapon is null.
                OnWeaponDesignationUpdated(machineId, weaponDesignation);
            }
        }
    }

    void OnWeaponDesignationUpdated(int machineId, ItemDescriptor mainTargetIcon)
    {
        MachineGroup machinePlayerValues;

        //This is assumed to be called for all machines, but is only stored if there
        //are indeed weapons mounted.  So if it isn't in storage yet we'll store it
        //when someone attempts to change the weapon configuration
        if (playerDatas.TryGetValue(machineId, out machinePlayerValues))
        {
            // The item is recorded before the rebuild so that later weapon events can compare
            // against it.
            machinePlayerValues.SetCurrentItem(mainTargetIcon);

            //because the target designation for all weapons are changing, we
            //reset the order and non order lists
            machinePlayerValues.allWeapons.Clear();

            if (machinePlayerValues.weaponsByItem.ContainsKey(mainTargetIcon))
            {
                // The bucket's enumeration order decides the order in which weapons enter
                // allWeapons. That order in turn decides which weapons move when the sides are
                // rebalanced.
                foreach (var node in machinePlayerValues.weaponsByItem[mainTargetIcon])
                {
                    machinePlayerValues.allWeapons.Add(node.Value);
                }
            }

            SetTargetsEligibleForFiringInEachFireGroup(machineId, machinePlayerValues);
            //Assign the first targetable order to nextWeaponToFire
            SetNextElegibleWeaponToFireNode(machinePlayerValues);
        }
        else
        {
            machinePlayerValues = new MachineGroup();
            machinePlayerValues.SetCurrentItem(mainTargetIcon);
            // The group starts with no weapons. Weapons added later for this machine join it, and
            // Add rebuilds the order once a weapon of this item arrives.
            playerDatas.Add((int)machineId, machinePlayerValues);
        }
    }

    void SetTargetsEligibleForFiringInEachFireGroup(int machineId, MachineGroup machinePlayerValues)
    {
        // Without a registered player object there is no orientation to split by, so the machine
        // gets an empty order and no current weapon.
        if (GameObjectMap.Contains(TargetType.Player, machineId) == false)
        {
            machinePlayerValues.SetCurrentWeapon(null);
            machinePlayerValues.leftWeapons.Clear();
            machinePlayerValues.rightWeapons.Clear();
            machinePlayerValues.firingOrder.Clear();
            return;
        }

        var playerViewComponent = GameObjectMap.GetObject(TargetType.Player, machineId);

        Vector3 totalSolutions = Vector3.zero;
        int totalSolutionsCount = machinePlayerValues.allWeapons.Count;
        for (int i = 0; i < totalSolutionsCount; i++)
        {
            totalSolutions += machinePlayerValues.allWeapons[i].cubePositionComponent.position;
        }
        Vector3 average = Vector3.zero;
        if (totalSolutionsCount > 0)
        {
            // Sides are judged relative to the average weapon position, not the machine's origin.
            // For example, weapons at -1, 0 and 4 along the right axis average to 1, giving
            // offsets -2, -1 and 3: two weapons go left and one goes right.
            average = totalSolutions / (float)totalSolutionsCount;
        }

        // The lists are cleared after the average is computed and before sorting, so a rebuild
        // never mixes old and new entries.
        machinePlayerValues.SetCurrentWeapon(null);
        machinePlayerValues.leftWeapons.Clear();
        machinePlayerValues.rightWeapons.Clear();
        machinePlayerValues.firingOrder.Clear();

        //instead of using absolute orientation we're using the machine orientation
        var sideStartA = playerViewComponent.transform.right;
        var sideStartB = playerViewComponent.transform.forward;

        for (int i = 0; i < totalSolutionsCount; i++)
        {
            Vector3 localHolder = machinePlayerValues.allWeapons[i].cubePositionComponent.position - average;
            float dotA = Vector3.Dot(localHolder, sideStartA);
            // dotB is used only as a tie-break, when a weapon lies exactly on the plane through
            // the average that is perpendicular to the right axis.
            float dotB = Vector3.Dot(localHolder, sideStartB);

            if (dotA > 0)
            {
                machinePlayerValues.rightWeapons.Add(machinePlayerValues.allWeapons[i]);
            }
            else if (dotA < 0)
            {
                machinePlayerValues.leftWeapons.Add(machinePlayerValues.allWeapons[i]);
            }
            else if (dotB > 0)
            {
                // This is reached only when dotA is exactly zero. Weapons ahead of the centre go
                // right, and the rest, including one exactly at the centre, go left.
                machinePlayerValues.rightWeapons.Add(machinePlayerValues.allWeapons[i]);
            }
            else
            {
                machinePlayerValues.leftWeapons.Add(machinePlayerValues.allWeapons[i]);
            }
        }

        //Now we'll reduce the bigger side if it has more than one weapon over the other side

        var aSideCount = machinePlayerValues.leftWeapons.Count;
        var bSideCount = machinePlayerValues.rightWeapons.Count;

        // The sides may differ by one weapon without change; any larger gap is evened out.
        if (Mathf.Abs(aSideCount - bSideCount) > 1)
        {
            FasterList<NextWeaponToFireNode> smallerSide;
            if (aSideCount < bSideCount)
            {
                smallerSide = machinePlayerValues.leftWeapons;
            }
            else
            {
                smallerSide = machinePlayerValues.rightWeapons;
            }

            FasterList<NextWeaponToFireNode> biggerSide;
            if (aSideCount > bSideCount)
            {
                biggerSide = machinePlayerValues.leftWeapons;
            }
            else
            {
                biggerSide = machinePlayerValues.rightWeapons;
            }

            // Moves weapons from the end of the bigger list until it is at most one longer than
            // the other. For example, 4 left and 1 right become 3 and 2 after one move.
            while (biggerSide.Count > smallerSide.Count + 1)
            {
                var lastIndex = biggerSide.Count - 1;
                smallerSide.Add(biggerSide[lastIndex]);
                biggerSide.UnorderredRemoveAt(lastIndex);
            }
        }



        aSideCount = machinePlayerValues.leftWeapons.Count;
        bSideCount = machinePlayerValues.rightWeapons.Count;
        int sameSideCount;
        if (aSideCount < bSideCount)
            sameSideCount = aSideCount;
        else
            sameSideCount = bSideCount;

        // Pairs are interleaved left then right. With 3 left and 2 right, the order becomes L0,
        // R0, L1, R1, L2.
        for (int i = 0; i < sameSideCount; i++)
        {
            //Sort the order to take from side A then side B then return to A
            machinePlayerValues.firingOrder.Add(machinePlayerValues.leftWeapons[i]);
            machinePlayerValues.firingOrder.Add(machinePlayerValues.rightWeapons[i]);
        }

        //Now add the remaining weapons of the bigger side
        FasterList<NextWeaponToFireNode> biggerSideToFinish;
        // When the counts are equal this picks the right side, but the loop below then adds
        // nothing.
        if (aSideCount > bSideCount)
            biggerSideToFinish = machinePlayerValues.leftWeapons;
        else
            biggerSideToFinish = machinePlayerValues.rightWeapons;

        for (int i = sameSideCount; i < biggerSideToFinish.Count; i++)
        {
            machinePlayerValues.firingOrder.Add(biggerSideToFinish[i]);
        }
    }

    /// <summary>
    /// nextIndex is not reset when the order is rebuilt, so selection continues from the same
    /// position after a rebuild and wraps to 0 once it passes the end.
    /// </summary>
    void SetNextElegibleWeaponToFireNode(MachineGroup machinePlayerValues)
    {
        //Reset index if it's bigger than count
        if (machinePlayerValues.nextIndex >= machinePlayerValues.firingOrder.Count)
        {
            // For example, with 3 weapons in the order and nextIndex at 3, index 0 is chosen and
            // nextIndex becomes 1.
            machinePlayerValues.nextIndex = 0;
        }

        //Select the elegible weapon based on the index
        if (machinePlayerValues.firingOrder.Count != 0)
        {
            // With an empty order the current weapon stays as it was; a rebuild has already set it
            // to null in that case.
            machinePlayerValues.SetCurrentWeapon(machinePlayerValues.firingOrder[machinePlayerValues.nextIndex++]);
        }

        //Grab the next weapon's ID and dispatch observer to broadcast which weapon is now elegible to fire
        if (machinePlayerValues.GetCurrentWeapon() != null)
        {
            // The chosen weapon learns through its own fire order component that it is now the one
            // allowed to fire.
            var electableId = machinePlayerValues.GetCurrentWeapon().ID;
            machinePlayerValues.GetCurrentWeapon().fireOrderComponent.nextElegibleWeaponToFire.Dispatch(ref electableId);
        }
    }

    void OnWeaponReady(ref int weaponEntityID)
    {
        //to handle any stale info.
        if (playerDatas.ContainsKey((int)weaponEntityID) && playerDatas[(int)weaponEntityID].GetCurrentWeapon() != null)
        {
            // The dispatched value is looked up as a machine id, and the ready signal goes to that
            // machine's current weapon, not to a weapon with that id.
            int weaponId = playerDatas[(int)weaponEntityID].GetCurrentWeapon().ID;
            playerDatas[(int)weaponEntityID].GetCurrentWeapon().shootingComponent.shotIsReadyToFire.Dispatch(ref weaponId);
        }
    }

    void OnWeaponSwap(ref FiringInfo orderInfo)
    {
        NextWeaponToFireNode weaponNode;

        // The swapped weapon's id is used only to find its machine; the turn then moves to the
        // next weapon in that machine's order.
        if (NodesDB.QueryNode(orderInfo.weaponId, out weaponNode))
        {
            var machineId = weaponNode.ownerComponent.machineId;
            MachineGroup playerValues;

            if (playerDatas.TryGetValue(machineId, out playerValues))
            {
                SetNextElegibleWeaponToFireNode(playerValues);
            }
        }
    }

    private sealed class MachineGroup
    {
        /// <summary>
        /// The position in firingOrder of the next weapon to choose;
        /// SetNextElegibleWeaponToFireNode wraps it back to 0 past the end.
        /// </summary>
        public int nextIndex;
        ItemDescriptor currentTargetItemDescriptor;
        /// <summary>
        /// The weapon currently allowed to fire. It is null after a rebuild that yields an empty
        /// order or that finds no player object for the machine.
        /// </summary>
        NextWeaponToFireNode _nextWeaponToFire;

        public FasterList<NextWeaponToFireNode> allWeapons = new FasterList<NextWeaponToFireNode>();
        /// <summary>
        /// Maps an item descriptor to weapon node ID to node, and is the source for allWeapons when
        /// an item is designated.
        /// </summary>
        public Dictionary<ItemDescriptor, Dictionary<int, NextWeaponToFireNode>> weaponsByItem = new Dictionary<ItemDescriptor, Dictionary<int, NextWeaponToFireNode>>();

        public FasterList<NextWeaponToFireNode> leftWeapons = new FasterList<NextWeaponToFireNode>();
        public FasterList<NextWeaponToFireNode> rightWeapons = new FasterList<NextWeaponToFireNode>();
        /// <summary>
        /// Rebuilt on each designation update from leftWeapons and rightWeapons.
        /// </summary>
        public FasterList<NextWeaponToFireNode> firingOrder = new FasterList<NextWeaponToFireNode>();

        public NextWeaponToFireNode GetCurrentWeapon()
        {
            return _nextWeaponToFire;
        }

        public void SetCurrentWeapon(NextWeaponToFireNode value)
        {
            _nextWeaponToFire = value;
        }

        public ItemDescriptor GetCurrentItem()
        {
            return currentTargetItemDescriptor;
        }

        public void SetCurrentItem(ItemDescriptor value)
        {
            currentTargetItemDescriptor = value;
        }
    }

}
