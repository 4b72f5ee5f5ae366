/*
 * Observes integer values published by a CubePlacedObservable.
 */
using Svelto.Observer.IntraNamespace;

internal sealed class IntSceneObserver : Observer<int>
{
	public IntSceneObserver(CubePlacedObservable observable) : base(observable)
	{
	}
}
