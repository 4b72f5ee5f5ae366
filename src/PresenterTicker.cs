using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class PresenterTicker : ITickable
{
    private readonly List<ITickable> _presenters = new List<ITickable>();

    public void Register(ITickable presenter)
    {
        if (!_presenters.Contains(presenter))
        {
            _presenters.Add(presenter);
        }
    }

    public void Unregister(ITickable presenter)
    {
        _presenters.Remove(presenter);
    }

    public void Tick(float deltaSec)
    {
        ITickable[] presenters = _presenters.ToArray();
        for (int i = 0; i < presenters.Length; i++)
        {
            presenters[i].Tick(deltaSec);
        }
    }
}
