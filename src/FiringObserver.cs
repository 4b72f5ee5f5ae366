/*
 * Observer specialised to FiringInfo, built from an ObserverContext and adding no behaviour of its
 * own.
 */
using Simulation;
using Svelto.Observer.IntraNamespace;

internal sealed class FiringObserver : Observer<FiringInfo>
{
	public FiringObserver(ObserverContext observer) : base(observer)
	{
	}
}
