using Svelto.Observer.IntraNamespace;

internal sealed class LockOnStateObserver : Observer<LockOnData>
{
    public LockOnStateObserver(LockOnStateObservable observable) : base(observable)
    {
    }
}
