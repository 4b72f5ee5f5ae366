using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Ticker;
using UnityEngine;

internal sealed class PingIndicatorEngine : PingListenerEngine, IEngine, ITickable
{
    private readonly Dictionary<IMapPingView, float> _viewAges = new Dictionary<IMapPingView, float>();
    private readonly List<IMapPingView> _views = new List<IMapPingView>();
    private ICamPingIndicatorSpawnerComponent _indicatorSpawner;

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(ICamPingIndicatorSpawnerComponent), typeof(IMapPingView) };
    }

    public void Add(IComponent component)
    {
        if (component is ICamPingIndicatorSpawnerComponent)
        {
            _indicatorSpawner = component as ICamPingIndicatorSpawnerComponent;
        }
        else if (component is IMapPingView)
        {
            IMapPingView view = component as IMapPingView;
            _viewAges[view] = 0f;
            _views.Add(view);
        }
    }

    public void Remove(IComponent component)
    {
        if (component == _indicatorSpawner)
        {
            _indicatorSpawner = null;
        }
        else if (component is IMapPingView)
        {
            IMapPingView view = component as IMapPingView;
            _viewAges.Remove(view);
            _views.Remove(view);
        }
    }

    public void Tick(float deltaSec)
    {
        for (int i = 0; i < _views.Count; i++)
        {
            IMapPingView view = _views[i];
            float age = _viewAges[view] + deltaSec;
            _viewAges[view] = age;

            view.SetMapPingScale(view.GetMapPingInitialScale() * (1f + view.GetScalingUpPercentage() * age));
            Color color = view.GetMapPingInitialColor();
            color.a = Mathf.Clamp01(color.a * (1f - view.GetDecresingColorPercentage() * age));
            view.SetMapPingColor(color, color);
        }
    }

    protected override void OnPingSpawned(GameObject pingObject, PingType pingType, int senderId)
    {
        if (_indicatorSpawner == null)
        {
            return;
        }

        MapPingBehaviour pingBehaviour = pingObject.GetComponent<MapPingBehaviour>();
        if (pingBehaviour != null)
        {
            _indicatorSpawner.SpawnCamPingIndicator(pingBehaviour, pingType);
        }
    }
}
