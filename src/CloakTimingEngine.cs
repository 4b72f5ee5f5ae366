using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.ServiceLayer;

sealed class CloakTimingEngine : SingleNodeEngine<PenaltyNode>, IDependencyInjectable, IEngine, IQueryableNodeEngine
{
    IDictionary<int, WeaponStatsData> definitionsMapper;

    FasterList<int> _receivedNodesStats = new FasterList<int>();

    IEngineNodeDB _nodesDB;

    [Inject] internal IServiceRequestFactory RequestFactory { private get; set; }

    public IEngineNodeDB nodesDB
    {
        set { _nodesDB = value; }
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        var servicesRequest = RequestFactory.Create<WeaponStatsRequest>();

        servicesRequest.SetAnswer(new ServiceAnswer<IDictionary<int, WeaponStatsData>>(
            (d) =>
                {
                    definitionsMapper = d;
                    ExtractPenaltyStats();
                },
            (service) =>
                {
                    if (service.exceptionThrown != null)
                        UnityEngine.Debug.LogException(service.exceptionThrown);
                    else
                        UnityEngine.Debug.LogException(new Exception(StringResolver.ResolveString(1518508796)));

                    ErrorWindow.ShowServiceErrorWindow(service);
                }));

        servicesRequest.Execute();
    }

    protected override void Add(PenaltyNode entityView)
    {
        //if stats are already loaded
        if (definitionsMapper != null)
        {
            var key = ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule, ItemSize.Medium);
            var penalty = definitionsMapper[key];
            ExtractPenalty(entityView, penalty);
        }
        else
        {
            _receivedNodesStats.Add(entityView.ID);
        }
    }

    protected override void Remove(PenaltyNode entityView)
    {}

    void ExtractPenaltyStats()
    {
        if (_receivedNodesStats.Count > 0)
        {
            FasterListEnumerator<int> elements = _receivedNodesStats.GetEnumerator();

            int currentIndex;
            while (elements.MoveNext())
            {
                currentIndex  = elements.Current;
                PenaltyNode node;

                if (_nodesDB.QueryNode<PenaltyNode>(currentIndex, out node))
                {
                    var key = ItemDescriptorKey.GenerateKey(ItemCategory.CloakModule, ItemSize.Medium);
                    var penalty = definitionsMapper[key];
                    ExtractPenalty(node, penalty);
                }
            }

            _receivedNodesStats.Clear();
        }
    }

    void ExtractPenalty(PenaltyNode node, WeaponStatsData penalty)
    {
        node.penaltyData.toInvisibleDuration = penalty.toInvisibleDuration;
        node.penaltyData.toVisibleDuration   = penalty.toVisibleDuration;
    }
}
