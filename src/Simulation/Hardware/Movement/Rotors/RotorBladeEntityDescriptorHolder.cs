/*
 * A Unity component that, when asked, builds a rotor blade descriptor whose implementors are every
 * MonoBehaviour on its own GameObject, this holder included.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation.Hardware.Movement.Rotors
{
    /// <summary>
    /// Node holder for rotor entities
    /// </summary>
    public class RotorBladeEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
    {
        public RotorBladeEntityDescriptorHolder()
        {
        }

        EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType()
        {
            return new RotorBladeEntityDescriptor(gameObject.GetComponents<MonoBehaviour>());
        }
    }
}
