/*
 * Exposes nextElegibleWeaponToFire, a Dispatcher typed on IWeaponOwnerComponent with an int
 * payload.
 */
using Simulation;

namespace Simulation
{
    public interface IFireOrderComponent { Dispatcher<IWeaponOwnerComponent, int> nextElegibleWeaponToFire { get; } }
}
