/*
 * Switches a preview piece from its regular collider set to its own set, so only one set is active
 * at a time.
 */
using UnityEngine;

namespace Mothership
{
	public class GhostCubeSpecificCollision : MonoBehaviour
	{
		public GameObject regularColliders;
		public GameObject ghostCubeColliders;

		private void Awake()
		{
			// Awake activates the regular colliders, so every instance starts with them.
			this.regularColliders.SetActive(true);
			this.ghostCubeColliders.SetActive(false);
		}

		public void SwitchToGhostCubeColliders()
		{
			this.ghostCubeColliders.SetActive(true);
			this.regularColliders.SetActive(false);
		}
	}
}
