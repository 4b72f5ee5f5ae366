/*
 * Serializable marker settings pair a near and a far distance with the alpha and scale each end
 * uses, both starting at 1 and 0.9 near.
 */
using System;

namespace Simulation
{
	[Serializable]
	public sealed class PlayerMarkerConfig
	{
		public float maxDistance = 286f;

		public float minDistance = 20f;

		public float maxDistanceAlpha = 0.2f;

		public float minDistanceAlpha = 0.9f;

		public float maxDistanceScale = 0.5f;

		public float minDistanceScale = 1f;
	}
}
