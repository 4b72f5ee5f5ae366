/*
 * Builds the machine's entity descriptor from every MonoBehaviour on this same GameObject,
 * children excluded.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
    public class MachineEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType()
        {
            return new MachineEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
