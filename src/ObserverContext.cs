internal sealed class ObserverContext : Svelto.Observer.Observable<Simulation.FiringInfo>
{
}
