/*
 * Builds a module descriptor that uses every MonoBehaviour on the same game object as the
 * implementors for its nodes.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation
{
    public class ModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public ModuleEntityDescriptorHolder()
        { }

        public EntityDescriptor BuildDescriptorType()
        {
            return new ModuleEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
