using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class RailProjectileEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public EntityDescriptor BuildDescriptorType()
        {
            return new RailProjectileEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
