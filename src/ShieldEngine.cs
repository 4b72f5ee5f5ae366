/*
 * Sets each shield node's lifetime from weapon stats fetched once from a service. The request is
 * sent when dependencies are injected. Shields added before the answer arrives have their IDs
 * queued, and the answer handler stores the stats and then processes that queue. Shields added
 * later are processed at once. All shields use the stats entry for a medium shield module.
 */
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.ServiceLayer;
using System.Collections.Generic;
using UnityEngine;

internal sealed class ShieldEngine : Svelto.ES.SingleNodeEngine<ShieldNode>, IDependencyInjectable, Svelto.ES.IEngine, Svelto.ES.IQueryableNodeEngine
{
    /// <summary>
    /// Stays null until the weapon stats request succeeds; Add checks it to choose between
    /// processing now and queuing.
    /// </summary>
    IDictionary<int, WeaponStatsData> itemDescriptors;
    IEngineNodeDB _nodesDB;
    IServiceRequestFactory _serviceRequests;

    /// <summary>
    /// Set by the framework; TryExecuteHeavyJobs uses it to look queued IDs back up.
    /// </summary>
    IEngineNodeDB Svelto.ES.IQueryableNodeEngine.nodesDB
    {
        set
        {
            _nodesDB = value;
        }
    }

    [Svelto.IoC.Inject]
    internal IServiceRequestFactory ServiceRequests
    {
        private get
        {
            return _serviceRequests;
        }
        set
        {
            _serviceRequests = value;
        }
    }

    FasterList<int> scheduledShieldExecutionedList = new FasterList<int>();

    void IDependencyInjectable.OnDependenciesInjected()
    {
        WeaponStatsRequest getWeaponStats = ServiceRequests.Create<WeaponStatsRequest>();

        getWeaponStats.SetAnswer(new ServiceAnswer<IDictionary<int, WeaponStatsData>>((result) =>
        {
            itemDescriptors = result;
            TryExecuteHeavyJobs();
        },
        err =>
        {
            // On failure the stats stay null, so shields keep being queued. The attached
            // exception, or a new one if none is attached, is logged, and a service error window
            // is shown.
            if (err.exceptionThrown != null)
            {
                Debug.LogException(err.exceptionThrown);
            }
            else
            {
                Debug.LogException(new System.Exception(StringResolver.ResolveString(1518508796)));
            }
            ErrorWindow.ShowServiceErrorWindow(err);
        }));

        getWeaponStats.Execute();
    }

    protected override void Add(ShieldNode obj)
    {
        if (itemDescriptors != null)
        {
            int descriptorKey = ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium);
            // Throws KeyNotFoundException if the stats have no entry for a medium shield module.
            WeaponStatsData data = itemDescriptors[descriptorKey];
            ProcessShield(obj, data);
        }
        else
        {
            scheduledShieldExecutionedList.Add(obj.ID);
        }
    }

    protected override void Remove(ShieldNode obj)
    {
    }

    private void TryExecuteHeavyJobs()
    {
        if (scheduledShieldExecutionedList.Count > 0)
        {
            int descriptorKey = ItemDescriptorKey.GenerateKey(ItemCategory.ShieldModule, ItemSize.Medium);
            WeaponStatsData data = itemDescriptors[descriptorKey];

            var iterator = scheduledShieldExecutionedList.GetEnumerator();
            while (iterator.MoveNext())
            {
                int egidID = iterator.Current;
                ShieldNode shieldGeneratorComponent;
                // Shields removed while waiting no longer resolve here, so their IDs are skipped
                // rather than failing.
                if (_nodesDB.QueryNode<ShieldNode>(egidID, out shieldGeneratorComponent))
                {
                    ProcessShield(shieldGeneratorComponent, data);
                }
            }

            // The queue is cleared after the loop, so each queued shield is processed at most
            // once.
            scheduledShieldExecutionedList.Clear();
        }
    }

    private void ProcessShield(ShieldNode node, WeaponStatsData data)
    {
        node.shieldLifetimeComponent.SetLifetime(data.shieldLifetime);
    }
}
