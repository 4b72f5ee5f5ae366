using System;
using System.Collections.Generic;
using System.Numerics;

internal abstract class RunningTotals<TValue> where TValue : INumber<TValue>
{
    private readonly Dictionary<int, TValue> _totals = new Dictionary<int, TValue>();
    private Action<int, TValue> _totalChanged = delegate { };

    public void AddTotalChangedListener(Action<int, TValue> listener)
    {
        _totalChanged += listener;
    }

    public void RemoveTotalChangedListener(Action<int, TValue> listener)
    {
        _totalChanged -= listener;
    }

    public TValue GetTotal(int key)
    {
        TValue total;
        _totals.TryGetValue(key, out total);
        return total;
    }

    public void AddToTotal(int key, TValue amount)
    {
        TValue total = GetTotal(key) + amount;
        _totals[key] = total;
        _totalChanged(key, total);
    }
}
