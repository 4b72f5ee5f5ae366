using Svelto.ES;
using UnityEngine;

namespace Simulation.Hardware.Movement.Thruster
{
    public class ThrusterEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType()
        {
            return new ThrusterEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
