/*
 * Observer bound to a ModuleSelectedObservable, receiving the ItemCategory values it carries.
 */
using Svelto.Observer;

namespace Simulation
{
    public class ModuleSelectedObserver : Svelto.Observer.IntraNamespace.Observer<ItemCategory>
    {
        public ModuleSelectedObserver(ModuleSelectedObservable observable) :
            base(observable)
        { }
    }
}
