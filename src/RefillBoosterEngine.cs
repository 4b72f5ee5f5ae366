/*
 * Reports a refill bonus through the given observable whenever the locally owned boosters switch
 * between all inactive and at least one active. The per-second bonus comes from booster stats
 * fetched from the server after injection, and it stays 0 until they arrive. All tracked boosters
 * share one bonus value, taken from whichever booster's category was read last.
 */
using Mothership;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;
using Svelto.Ticker;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class RefillBoosterEngine : Svelto.ES.IEngine, INodesEngine, ITickable, INodeEngine<INode>, ITickableBase, IDependencyInjectable
{
    private float refillBonus;

    private bool boostersActive = false;

    private FasterList<BoosterNode> boosters = new FasterList<BoosterNode>();

    private FloatObservable refillObservable;

    private IDictionary<ItemCategory, BoosterStatsData> boosterStats;

    private ITargetRegistry ownershipService;

    private IServiceRequestFactory requestFactory;

    /// <summary>
    /// The caller supplies the observable, which receives every dispatched bonus value.
    /// </summary>
    public RefillBoosterEngine(FloatObservable a)
    {
        this.refillObservable = a;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        RetrieveBoosterStatsFromServer retrieveBoosterStatsFromServer = this.RequestFactory.Create<RetrieveBoosterStatsFromServer>();
        // On failure, the service's own exception is logged if there is one, otherwise a new
        // exception with a resolved message, and an error window is shown either way.
        retrieveBoosterStatsFromServer.SetAnswer(new ServiceAnswer<ReadOnlyDictionary<ItemCategory, BoosterStatsData>>(new Action<ReadOnlyDictionary<ItemCategory, BoosterStatsData>>(this.OnBoosterStatsLoaded), new Action<ServiceBehaviour>(delegate(ServiceBehaviour a)
        {
            if (a.exceptionThrown != null)
            {
                Debug.LogException(a.exceptionThrown);
            }
            else
            {
                Debug.LogException(new Exception(StringResolver.ResolveString(1518505138)));
            }
            ErrorWindow.ShowServiceErrorWindow(a);
        })));
        retrieveBoosterStatsFromServer.Execute();
    }

    [Svelto.IoC.Inject]
    internal ITargetRegistry OwnershipService
    {
        private get
        {
            return this.ownershipService;
        }
        set
        {
            this.ownershipService = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory RequestFactory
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

    public Type[] AcceptedNodes()
    {
        return new Type[]
        {
            typeof(BoosterNode)
        };
    }

    public void Add(INode a)
    {
        BoosterNode boosterNode = a as BoosterNode;
        // Only boosters owned by the local player are tracked.
        if (this.OwnershipService.IsLocalTarget(TargetType.Player, boosterNode.boosterActivationComponent.ownerId))
        {
            this.boosters.Add(boosterNode);
            // If stats are not loaded yet, OnBoosterStatsLoaded sets the bonus later from the
            // first tracked booster.
            if (this.boosterStats != null)
            {
                this.refillBonus = this.boosterStats[boosterNode.item.itemDescriptor.itemCategory].refillBonusPerSecond;
            }
        }
    }

    public void Remove(INode a)
    {
        BoosterNode boosterNode = a as BoosterNode;
        // Uses the same ownership test as Add, so only nodes that Add accepted are removed.
        if (this.OwnershipService.IsLocalTarget(TargetType.Player, boosterNode.boosterActivationComponent.ownerId))
        {
            this.boosters.UnorderredRemove(boosterNode);
        }
    }

    public void Tick(float a)
    {
        bool flag = false;
        // OR over all tracked boosters: true if at least one is active.
        for (int i = 0; i < this.boosters.Count; i++)
        {
            flag |= this.boosters[i].active.active;
        }
        // Dispatches only when the state changes. Example: with bonus 5, one booster turning on
        // dispatches 5, staying on dispatches nothing, and all turning off dispatches 0.
        if (this.boostersActive != flag)
        {
            this.boostersActive = flag;
            float num;
            if (flag)
            {
                num = this.refillBonus;
            }
            else
            {
                num = 0f;
            }
            float value = num;
            this.refillObservable.Dispatch(ref value);
        }
    }

    private void OnBoosterStatsLoaded(ReadOnlyDictionary<ItemCategory, BoosterStatsData> a)
    {
        this.boosterStats = (IDictionary<ItemCategory, BoosterStatsData>)a;
        // With no tracked boosters yet, the bonus is set on the next Add instead.
        if (this.boosters.Count > 0)
        {
            this.refillBonus = this.boosterStats[this.boosters[0].item.itemDescriptor.itemCategory].refillBonusPerSecond;
        }
    }
}
