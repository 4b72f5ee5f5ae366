using System;
using System.Collections.Generic;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.Ticker;

internal sealed class RenderComponent : IEngine, IComponent, ITickable
{
    private readonly ViewStateObservable _viewStateObservable;
    private readonly List<IZoomComponent> _zoomComponents = new List<IZoomComponent>();
    private readonly ZoomProvider _zoomProvider = new ZoomProvider();
    private bool _zoomed;

    public RenderComponent(ViewStateObservable viewStateObservable)
    {
        _viewStateObservable = viewStateObservable;
    }

    public bool isZoomed
    {
        get { return _zoomed; }
    }

    public Type[] AcceptedComponents()
    {
        return new Type[] { typeof(IZoomComponent) };
    }

    public void Add(IComponent component)
    {
        IZoomComponent zoomComponent = component as IZoomComponent;
        if (zoomComponent != null && !_zoomComponents.Contains(zoomComponent))
        {
            _zoomComponents.Add(zoomComponent);
        }
    }

    public void Remove(IComponent component)
    {
        _zoomComponents.Remove(component as IZoomComponent);
    }

    public void Tick(float deltaSec)
    {
        bool zoomed = _zoomProvider.level > 1f;
        for (int i = 0; i < _zoomComponents.Count && !zoomed; i++)
        {
            zoomed = _zoomComponents[i].isZoomed;
        }
        if (zoomed != _zoomed)
        {
            _zoomed = zoomed;
            _viewStateObservable.Dispatch(ref zoomed);
        }
    }
}
