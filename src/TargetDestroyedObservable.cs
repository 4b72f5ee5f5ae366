using Svelto.Observer.IntraNamespace;

internal sealed class TargetDestroyedObservable : Observer<int>
{
    public TargetDestroyedObservable(CubeRotatedObservable observable) : base(observable)
    {
    }
}
