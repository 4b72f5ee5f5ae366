/*
 * Declares a Svelto IComponent that exposes a read-only array of WheelColliderData.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWheelColliderComponent : Svelto.ES.Legacy.IComponent
    {
        WheelColliderData[] wheelData { get; }
    }
}
