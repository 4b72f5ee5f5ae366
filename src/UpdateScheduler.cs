using System;
using System.Collections.Generic;
using Svelto.Ticker;

internal sealed class UpdateScheduler : ITickable
{
    private readonly List<KeyValuePair<float, Action>> _scheduled = new List<KeyValuePair<float, Action>>();
    private float _time;

    public void Schedule(Action action, float delaySeconds)
    {
        _scheduled.Add(new KeyValuePair<float, Action>(_time + delaySeconds, action));
    }

    public void Cancel(Action action)
    {
        _scheduled.RemoveAll(entry => entry.Value == action);
    }

    public void Tick(float deltaSec)
    {
        _time += deltaSec;
        List<Action> due = new List<Action>();
        for (int i = _scheduled.Count - 1; i >= 0; i--)
        {
            if (_scheduled[i].Key <= _time)
            {
                due.Insert(0, _scheduled[i].Value);
                _scheduled.RemoveAt(i);
            }
        }
        for (int i = 0; i < due.Count; i++)
        {
            due[i]();
        }
    }
}
