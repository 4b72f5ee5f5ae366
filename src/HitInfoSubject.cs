using Svelto.Observer.IntraNamespace;

using HitInfo = Simulation.HitInfo;

internal sealed class HitInfoSubject : Observer<HitInfo>
{
    public HitInfoSubject(HitInfoObservable observable) : base(observable)
    {
    }
}
