/*
 * An int-valued channel for weapon misfire events, with no matching observer type declared.
 */
using Svelto.Observer;

namespace Simulation
{
    public class WeaponMisfiredAllObservable : Observable<int> { }
}
