/*
 * Declares the nodes a rotor blade entity gets: removal, blade, graphics, audio and diminishing
 * returns nodes.
 */
using Svelto.DataStructures;
using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// Rotor blade entity descriptor
    /// </summary>
    public class RotorBladeEntityDescriptor : EntityDescriptor
    {
        private static readonly INodeBuilder[] ENTITY_DESCRIPTOR = new INodeBuilder[]
        {
            new NodeBuilder<RemoveEntityNode>(),
            new NodeBuilder<RotorBladeNode>(),
            new NodeBuilder<RotorBladeGraphicsNode>(),
            new NodeBuilder<RotorBladeAudioNode>(),
            new NodeBuilder<DiminishingReturnsNode>(),
        };

        /// <summary>
        /// One static builder list is shared by every instance; only the implementors differ per
        /// blade.
        /// </summary>
        public RotorBladeEntityDescriptor(object[] implementors)
            : base(ENTITY_DESCRIPTOR, implementors)
        {
        }
    }
}
