/*
 * Observable channel of HitInfo values; HitDispatcher dispatches hits into it.
 */
using Svelto.Observer;

using HitInfo = Simulation.HitInfo;

internal sealed class HitInfoObservable : Observable<HitInfo>
{
	public HitInfoObservable()
	{

	}
}
