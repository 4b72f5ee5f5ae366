/*
 * Node through which engines reach an entity's power bar data component.
 */
using Svelto.ES;

namespace Simulation
{
	public sealed class PowerBarNode : NodeWithID
	{
		public IPowerBarDataComponent powerBarDataComponent;
	}
}
