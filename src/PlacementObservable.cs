/*
 * Observable that broadcasts Mothership.InvalidPlacementType values to its observers.
 */
using Svelto.Observer;

internal sealed class PlacementObservable : Observable<Mothership.InvalidPlacementType>
{
	public PlacementObservable()
	{
		
	}
}
