/*
 * A float-valued weapon-fired channel, and an observer tied to one source given at construction.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponFiredObservable : Observable<float>{ }

    public class WeaponFiredObserver : Svelto.Observer.IntraNamespace.Observer<float>
    {
        public WeaponFiredObserver(WeaponFiredObservable source) : base(source) { }
    }
}
