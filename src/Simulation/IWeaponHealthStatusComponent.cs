/*
 * Exposes a read-only destroyed flag and two Dispatchers with int payloads, one for weapon
 * destroyed and one for weapon enabled.
 */
using Simulation;

namespace Simulation
{
    public interface IWeaponHealthStatusComponent
    {
        bool isDestroyed { get;  }
        Dispatcher<IWeaponHealthStatusComponent, int> weaponDestroyed { get; }
        Dispatcher<IWeaponHealthStatusComponent, int> weaponEnabled { get; }

    }
}
