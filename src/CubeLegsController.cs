/*
 * Leg solver for a machine whose movement goes through a LegBalancer built on the first Rigidbody
 * found in the machine's hierarchy. Both per-frame methods do nothing while the legs list is
 * empty.
 */
using System;
using UnityEngine;

internal sealed class CubeLegsController : LegSolver
{
	public CubeLegsController(GameObject machine)
	{
		Rigidbody componentInChildren = machine.GetComponentInChildren<Rigidbody>();
		this.owner = new LegBalancer(componentInChildren.gameObject);
	}

	public override void SimulateLegs(float deltaTime)
	{
		if (this.legs.Count <= 0)
		{
			return;
		}
		this.owner.transformMove(deltaTime);
	}

	public override void UpdateLegTargets(float deltaTime)
	{
		if (this.legs.Count <= 0)
		{
			return;
		}
		for (int i = 0; i < this.legs.Count; i++)
		{
			Simulation.CubeLeg cubeLeg = this.legs[i];
			if (cubeLeg.T == null)
			{
				continue;
			}
			// Legs with no T, or marked hidden, are skipped; each visible leg refreshes its cached
			// values before its velocity update and ground search run.
			if (!cubeLeg.isHidden)
			{
				cubeLeg.UpdateCachedValues();
				this.UpdateLegVelocity(cubeLeg, deltaTime);
				this.FindGround(cubeLeg, deltaTime);
			}
		}
	}
}
