using Svelto.Observer.IntraNamespace;

internal sealed class NetworkStopNanoBeamObserver : Observer<int>
{
    public NetworkStopNanoBeamObserver(NetworkStopNanoBeamObservable observable) : base(observable)
    {
    }
}
