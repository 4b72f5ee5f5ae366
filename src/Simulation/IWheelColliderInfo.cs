/*
 * Declares methods to receive WheelColliderData and to signal that a wheel collider was activated.
 */
using Svelto.ES.Legacy;

namespace Simulation
{
    public interface IWheelColliderInfo
    {
        void SetWheelColliderInfo(WheelColliderData wheelData);
        void WheelColliderActivated();
    }
}
