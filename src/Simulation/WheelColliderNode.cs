using Svelto.ES;

namespace Simulation
{
    public sealed class WheelColliderNode : NodeWithID
    {
        public IWheelColliderComponent wheelColliderComponent;
    }
}
