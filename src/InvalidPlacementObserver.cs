/*
 * Observer of InvalidPlacementType notifications, bound to the given PlacementObservable through
 * the base constructor.
 */
using Mothership;
using Svelto.Observer.IntraNamespace;

internal sealed class InvalidPlacementObserver : Observer<InvalidPlacementType>
{
	public InvalidPlacementObserver(PlacementObservable observable) : base(observable)
	{
	}
}
