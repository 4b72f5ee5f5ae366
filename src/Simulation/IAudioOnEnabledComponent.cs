/*
 * Exposes a read-only string naming the audio for the enabled state.
 */
namespace Simulation
{
    public interface IAudioOnEnabledComponent
    {
        string audioOnEnabled { get; }
    }
}
