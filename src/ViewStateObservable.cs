using Svelto.Observer;

internal sealed class ViewStateObservable : Observable<bool>
{
}
