/*
 * Exposes four Dispatchers, each typed on this component with an int payload, for recoil, camera
 * shake, muzzle flash and firing sound.
 */
using Svelto.ES.Legacy;
using Simulation;

namespace Simulation
{
    public interface IPlayAfterEffectsComponent
    {
        Dispatcher<IPlayAfterEffectsComponent, int> applyRecoil { get; }
        Dispatcher<IPlayAfterEffectsComponent, int> applyCamShake { get; }
        Dispatcher<IPlayAfterEffectsComponent, int> playMuzzleFlash { get; }
        Dispatcher<IPlayAfterEffectsComponent, int> playFiringSound { get; }
    }
}
