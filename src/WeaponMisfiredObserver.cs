/// <summary>
/// Observer of int values, fed by the given WeaponMisfiredAllObservable; it adds no behaviour of
/// its own.
/// </summary>
internal sealed class WeaponMisfiredObserver : Svelto.Observer.IntraNamespace.Observer<int>
{
    public WeaponMisfiredObserver(Simulation.WeaponMisfiredAllObservable weaponMisfiredObservable) : base(weaponMisfiredObservable)
    {
    }
}
