using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.IoC;
using UnityEngine;

internal sealed class MapPingEngine : PingListenerEngine, IEngine
{
    private readonly List<IMapPingView> _views = new List<IMapPingView>();

    [Inject]
    internal IMatchState PlayerNames { private get; set; }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IMapPingView) };
    }

    public void Add(IComponent component)
    {
        IMapPingView view = component as IMapPingView;
        view.SetMapPingScale(view.GetMapPingInitialScale());
        view.SetMapPingColor(view.GetMapPingInitialColor(), view.GetMapPingInitialColor());
        _views.Add(view);
    }

    public void Remove(IComponent component)
    {
        _views.Remove(component as IMapPingView);
    }

    protected override void OnPingSpawned(GameObject pingObject, PingType pingType, int senderId)
    {
        for (int i = 0; i < _views.Count; i++)
        {
            Component viewComponent = _views[i] as Component;
            if (viewComponent != null && viewComponent.gameObject == pingObject)
            {
                _views[i].SetMapPingLabel(PlayerNames.GetPlayerName(senderId));
            }
        }
    }
}
