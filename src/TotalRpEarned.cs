using System;

internal sealed class TotalRpEarned : ITotalRPEarned
{
    private uint _total;
    private bool _loaded;
    private Action<uint> _onLoaded;
    private Action<uint> _onChanged;

    public void UpdateTotalRPEarned(uint totalRPEarned)
    {
        _total = totalRPEarned;
        if (!_loaded)
        {
            _loaded = true;
            Action<uint> onLoaded = _onLoaded;
            _onLoaded = null;
            onLoaded?.Invoke(_total);
            return;
        }
        _onChanged?.Invoke(_total);
    }

    public void OnTotalRPEarnedLoaded(Action<uint> onLoadedCallback)
    {
        if (_loaded)
        {
            onLoadedCallback(_total);
        }
        else
        {
            _onLoaded += onLoadedCallback;
        }
    }

    public void OnTotalRPEarnedChanged(Action<uint> onTotalRPEarnedChanged)
    {
        _onChanged += onTotalRPEarnedChanged;
    }

    public void ChangeTotalRPEarned(int changeBy)
    {
        UpdateTotalRPEarned((uint)Math.Max(0L, (long)_total + changeBy));
    }
}
