using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class LaserProjectileEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public EntityDescriptor BuildDescriptorType()
        {
            return new LaserProjectileEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
