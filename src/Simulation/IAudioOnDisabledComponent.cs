/*
 * Exposes a read-only string naming the audio for the disabled state.
 */
namespace Simulation
{
	public interface IAudioOnDisabledComponent
	{
		string audioOnDisabled { get; }
	}
}
