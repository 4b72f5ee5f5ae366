using System;
using Svelto.Observer;

internal sealed class TransitionDispatcher : IObservable
{
    public event Action Notify;

    public void Dispatch()
    {
        Action notify = Notify;
        if (notify != null)
        {
            notify();
        }
    }
}
