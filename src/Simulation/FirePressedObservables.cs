using Svelto.Observer;

namespace Simulation
{
    public class FirePressedObservable : Observable<int> { }

    public class FirePressedObserver : Svelto.Observer.IntraNamespace.Observer<int>
    {
        public FirePressedObserver(FirePressedObservable source) : base(source) { }
    }
}
