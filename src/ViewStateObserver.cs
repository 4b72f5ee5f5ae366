using Svelto.Observer.IntraNamespace;

internal sealed class ViewStateObserver : Observer<bool>
{
    public ViewStateObserver(ViewStateObservable observable) : base(observable)
    {
    }
}
