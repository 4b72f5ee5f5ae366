/*
 * An int-valued no-fire channel, and an observer tied to the single source passed to its
 * constructor.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponNoFireObservable : Observable<int> { }

    public class WeaponNoFireObserver : Svelto.Observer.IntraNamespace.Observer<int>
    {
        public WeaponNoFireObserver(WeaponNoFireObservable source) : base(source) { }
    }
}
