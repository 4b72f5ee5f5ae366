using Svelto.Observer.IntraNamespace;

internal sealed class IntObserver : Observer<int>
{
    public IntObserver(IntObservable observable) : base(observable)
    {
    }
}
