/*
 * Keeps the ion distorter projectiles registered with the engine, keyed by node ID, and drives
 * each one through a short life. Tick first hides every projectile queued for deactivation, then
 * updates the rest. A projectile flagged justFired is placed at its start position, gets its cone
 * of ray directions and bullet particles built, and has its collision check dispatched once. After
 * 2.5 seconds, or once it is marked disabled, it is queued again. The queue is drained at the
 * start of Tick, so a projectile queued during one tick is hidden at the start of the next. Nodes
 * are queued as soon as they are added, so one whose object is active on arrival is hidden on the
 * next tick.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class IonDistorterEngine : INodeEngine<INode>, INodesEngine, IEngine, ITickable, ITickableBase
{
	private TargetRigidbodyRegistry rigidbodyRegistry;

	/// <summary>
	/// IDs waiting for DeactivateQueued, which empties the list each tick. The same ID can be
	/// queued on several ticks; a repeat finds the object already inactive and is skipped.
	/// </summary>
	private FasterList<int> pendingDeactivations = new FasterList<int>(5);

	private Dictionary<int, IonDistorterProjectileNode> projectiles = new Dictionary<int, IonDistorterProjectileNode>(50);

	[Inject]
	internal TargetRigidbodyRegistry EngineContext
	{
		private get
		{
			return rigidbodyRegistry;
		}
		set
		{
			rigidbodyRegistry = value;
		}
	}

	Type[] INodesEngine.AcceptedNodes()
	{
		return new Type[1] { typeof(IonDistorterProjectileNode) };
	}

	void INodeEngine<INode>.Add(INode obj)
	{
		if (obj is IonDistorterProjectileNode)
		{
			IonDistorterProjectileNode ionDistorterProjectileNode = obj as IonDistorterProjectileNode;
			// Dictionary.Add throws ArgumentException if a node with the same ID is already
			// registered.
			projectiles.Add(ionDistorterProjectileNode.ID, ionDistorterProjectileNode);
			QueueDeactivation(ionDistorterProjectileNode.ID);
		}
	}

	void INodeEngine<INode>.Remove(INode obj)
	{
		if (obj is IonDistorterProjectileNode)
		{
			IonDistorterProjectileNode ionDistorterProjectileNode = obj as IonDistorterProjectileNode;
			projectiles.Remove(ionDistorterProjectileNode.ID);
		}
	}

	public void Tick(float dt)
	{
		DeactivateQueued();
		Dictionary<int, IonDistorterProjectileNode>.Enumerator enumerator = projectiles.GetEnumerator();
		while (enumerator.MoveNext())
		{
			UpdateProjectile(enumerator.Current.Value);
		}
	}

	private void UpdateProjectile(IonDistorterProjectileNode node)
	{
		Transform projectileTransform = node.transformComponent.T;
		IProjectileTimeComponent projectileTimeComponent = node.projectileTimeComponent;
		IProjectileAliveComponent projectileAliveComponent = node.projectileAliveComponent;
		// Projectiles whose GameObject is inactive, or which are not marked alive, are skipped
		// entirely, including the timeout check below.
		if (!projectileTransform.gameObject.activeInHierarchy || !projectileAliveComponent.active)
		{
			return;
		}
		// Set-up runs once per shot: clearing justFired stops the position reset, the cone rebuild
		// and the collision dispatch from repeating on later ticks.
		if (node.projectileAliveComponent.justFired)
		{
			projectileTransform.position = node.projectileMovementStats.startPosition;
			projectileTransform.rotation = Quaternion.LookRotation(node.projectileMovementStats.startDirection);
			BuildConeDirections(node);
			int value = node.ID;
			// The collision check receives the node ID by reference and is dispatched after
			// BuildConeDirections, so projectileDirections already holds this shot's rays.
			node.collisionComponent.checkCollision.Dispatch(ref value);
			node.projectileAliveComponent.justFired = false;
		}
		// Lifetime is measured by comparing Time.time with startTime, not by summing dt; 2.5
		// seconds is the fixed limit.
		float elapsed = Time.time - projectileTimeComponent.startTime;
		if (elapsed > 2.5f || node.projectileStateComponent.disabled)
		{
			QueueDeactivation(node.ID);
		}
	}

	/// <summary>
	/// Fills projectileDirections and aims one bullet particle system per ray. Index 0 points
	/// straight ahead, and the rest are spread over numOfCircles rings, with ring n tilted
	/// n*coneAngle/numOfCircles from forward. Ring sizes grow by raysPerStep =
	/// ceil((numOfRaycasts-1) / (1+2+...+numOfCircles)) until too few rays remain, and the last
	/// ring takes whatever is left. Example: 10 rays and 3 circles give a sum of 6 and raysPerStep
	/// = ceil(9/6) = 2, so the rings hold 2, 4 and 3 rays on bullet indices 1-2, 3-6 and 7-9.
	/// bullets needs at least numOfRaycasts entries.
	/// </summary>
	private void BuildConeDirections(IonDistorterProjectileNode node)
	{
		node.collisionComponent.projectileDirections.Clear();
		float coneAngle = node.coneComponent.coneAngle;
		float maxRange = node.projectileRangeComponent.maxRange;
		Transform coneTransform = node.transformComponent.T;
		int numOfRaycasts = node.coneComponent.numOfRaycasts;
		int numOfCircles = node.coneComponent.numOfCircles;
		int circleWeightSum = 0;
		for (int i = 1; i <= numOfCircles; i++)
		{
			circleWeightSum += i;
		}
		int raysPerStep = Mathf.CeilToInt((float)(numOfRaycasts - 1) / (float)circleWeightSum);
		int raysInCircle = raysPerStep;
		ParticleSystem particleSystem = node.coneComponent.bullets[0];
		particleSystem.transform.forward = coneTransform.forward;
		// A lifetime of maxRange / startSpeed makes each particle stop at the weapon's range; for
		// example, a range of 30 at a speed of 60 gives 0.5 s.
		particleSystem.startLifetime = maxRange / particleSystem.startSpeed;
		node.collisionComponent.projectileDirections.Add(coneTransform.forward);
		int remainingRays = numOfRaycasts - 1;
		for (int circle = 1; circle <= numOfCircles; circle++)
		{
			for (int k = 0; k < raysInCircle; k++)
			{
				Vector3 direction = Quaternion.AngleAxis((float)circle * coneAngle / (float)numOfCircles, coneTransform.up) * coneTransform.forward;
				// This is integer division: 4 rays are spaced 90 degrees apart (0, 90, 180, 270),
				// while 7 rays get 51-degree steps.
				int angle = 360 / raysInCircle;
				angle *= k;
				direction = Quaternion.AngleAxis(angle, coneTransform.forward) * direction;
				// numOfRaycasts - remainingRays is the number of rays already placed, so bullet
				// indices run on without gaps from one ring to the next.
				int bulletIndex = numOfRaycasts - remainingRays + k;
				particleSystem = node.coneComponent.bullets[bulletIndex];
				particleSystem.transform.forward = direction;
				particleSystem.startLifetime = maxRange / particleSystem.startSpeed;
				node.collisionComponent.projectileDirections.Add(direction);
			}
			remainingRays -= raysInCircle;
			// The next ring grows only if the rays remaining still cover it plus one more step.
			// Otherwise the next ring takes all remaining rays, which is zero once every ray has
			// been placed.
			if (remainingRays >= raysInCircle + raysPerStep)
			{
				raysInCircle += raysPerStep;
			}
			else
			{
				raysInCircle = remainingRays;
			}
		}
	}

	private void QueueDeactivation(int id)
	{
		pendingDeactivations.Add(id);
	}

	private void DeactivateQueued()
	{
		if (pendingDeactivations.Count > 0)
		{
			// An entry is skipped if its ID was removed from projectiles after it was queued or if
			// its object is already inactive; the list is cleared afterwards in every case.
			for (int index = pendingDeactivations.Count - 1; index >= 0; index--)
			{
				IonDistorterProjectileNode ionDistorterProjectileNode;
				if (projectiles.TryGetValue(pendingDeactivations[index], out ionDistorterProjectileNode) && ionDistorterProjectileNode.transformComponent.T.gameObject.activeInHierarchy)
				{
					ionDistorterProjectileNode.transformComponent.T.gameObject.SetActive(false);
				}
			}
		}
		pendingDeactivations.Clear();
	}
}
