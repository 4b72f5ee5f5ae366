/*
 * Exposes one readable and writable float, timeToUpdate, for movement audio.
 */
using Svelto.ES.Legacy;

namespace Simulation.Hardware.Movement
{
    public interface IAudioUpdateTimeComponent
    {
        float timeToUpdate { get; set; }
    }
}
