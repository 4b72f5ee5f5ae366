/*
 * An int-valued weapon-ready channel, and an observer tied to one source given at construction.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponReadyObservable : Observable<int> { }

    public class WeaponReadyObserver : Svelto.Observer.IntraNamespace.Observer<int>
    {
        public WeaponReadyObserver(WeaponReadyObservable source) : base(source) { }
    }
}
