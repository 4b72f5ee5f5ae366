internal sealed class LockOnStateObservable : Svelto.Observer.Observable<LockOnData>
{
}
