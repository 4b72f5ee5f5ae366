/*
 * An observable that carries an ItemCategory value to its observers.
 */
using Svelto.Observer;

namespace Simulation
{
    public class ModuleSelectedObservable : Observable<ItemCategory>
    { }
}
