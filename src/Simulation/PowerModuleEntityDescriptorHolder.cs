/*
 * Builds a power module descriptor from every MonoBehaviour on this game object, handing them over
 * as its components.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public class PowerModuleEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		EntityDescriptor IEntityDescriptorHolder.BuildDescriptorType()
		{
			return new PowerModuleEntityDescriptor(base.gameObject.GetComponents<MonoBehaviour>());
		}
	}
}
