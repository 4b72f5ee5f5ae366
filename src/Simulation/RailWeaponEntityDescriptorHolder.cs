/*
 * Builds a rail weapon descriptor from every MonoBehaviour on this game object, handing them over
 * as its components.
 */
using Svelto.ES;
using UnityEngine;

namespace Simulation
{
	public class RailWeaponEntityDescriptorHolder : MonoBehaviour, IEntityDescriptorHolder
	{
		public EntityDescriptor BuildDescriptorType()
		{
			MonoBehaviour[] components = base.gameObject.GetComponents<MonoBehaviour>();
			return new RailWeaponEntityDescriptor(components);
		}
	}
}
