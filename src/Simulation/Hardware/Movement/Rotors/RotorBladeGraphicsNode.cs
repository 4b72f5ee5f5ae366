/*
 * Groups the components that rotor blade graphics read: owner, transform, rotor data, graphics,
 * tilt and spin pivots, destroyed state and visibility. The rotor blade descriptor builds this
 * node from its implementors.
 */
using Svelto.ES;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// Rotor graphics node.
    /// </summary>
    public sealed class RotorBladeGraphicsNode : NodeWithID
    {
        public IMovementTypeOwnerComponent ownerComponent;
        public ITransformComponent transformComponent;
        public IRotorDataComponent rotorDataComponent;
        public IRotorGraphicsComponent rotorGraphicsComponent;
        public ITiltPivotTransformComponent tiltPivotTransformComponent;
        public ISpinningPivotTransformComponent spinningPivotTransformComponent;
        public IMovementPartDestroyedComponent partDestroyedComponent;
        public IVisibilityComponent visibilityComponent;
    }
}
