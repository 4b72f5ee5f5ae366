using System;
using Svelto.Ticker;

internal sealed class EnemyWaveSystem : ITickable
{
    private TimeSpan _remaining = TimeSpan.Zero;
    private Action<TimeSpan> _onRemainingChanged;
    private Action _onExpired;

    public bool tao()
    {
        return _remaining > TimeSpan.Zero;
    }

    public void tas(PremiumPurchaseResponse response)
    {
        if (response.duration > TimeSpan.Zero)
        {
            _remaining += response.duration;
            NotifyRemaining();
        }
    }

    public void RefreshRemainingTime(bool refresh)
    {
        if (refresh)
        {
            NotifyRemaining();
        }
    }

    public void AddRemainingChangedListener(Action<TimeSpan> listener)
    {
        _onRemainingChanged += listener;
    }

    public void RemoveRemainingChangedListener(Action<TimeSpan> listener)
    {
        _onRemainingChanged -= listener;
    }

    public void taa(Action listener)
    {
        _onExpired += listener;
    }

    public void Tick(float deltaSec)
    {
        if (tao() == false)
        {
            return;
        }
        _remaining -= TimeSpan.FromSeconds(deltaSec);
        if (_remaining <= TimeSpan.Zero)
        {
            _remaining = TimeSpan.Zero;
            NotifyRemaining();
            if (_onExpired != null)
            {
                _onExpired();
            }
        }
        else
        {
            NotifyRemaining();
        }
    }

    private void NotifyRemaining()
    {
        if (_onRemainingChanged != null)
        {
            _onRemainingChanged(_remaining);
        }
    }
}
