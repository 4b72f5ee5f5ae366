using System;
using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class ViewUpdater : ITickable
{
    private readonly List<Action<float>> _views = new List<Action<float>>();

    public void Add(Action<float> updateView)
    {
        _views.Add(updateView);
    }

    public void Remove(Action<float> updateView)
    {
        _views.Remove(updateView);
    }

    public void Tick(float deltaSec)
    {
        Action<float>[] views = _views.ToArray();
        for (int i = 0; i < views.Length; i++)
        {
            views[i](deltaSec);
        }
    }
}
