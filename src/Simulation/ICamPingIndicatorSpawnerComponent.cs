/*
 * Svelto component that spawns a cam ping indicator from a ping behaviour and type.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
	public interface ICamPingIndicatorSpawnerComponent : IComponent
	{
		void SpawnCamPingIndicator(MapPingBehaviour pingBehaviour, PingType pingType);
	}
}
