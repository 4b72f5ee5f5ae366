/*
 * Simulation contract exposing a read-only float aim speed.
 */
namespace Simulation
{
	public interface IAimSpeedComponent
	{
		float aimSpeed { get; }
	}
}
