internal sealed class NetworkStopNanoBeamObservable : Svelto.Observer.Observable<int>
{
}
