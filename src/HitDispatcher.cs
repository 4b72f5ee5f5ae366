/*
 * Turns a ray hit on a remote target's cube into a HitInfo event. It resolves the hit and target
 * ids to their parents, and skips local targets and targets whose template cubes are unavailable.
 * For the rest it computes the world hit point, dispatches the event, and pushes the body back
 * when the shooter is local. Failures inside the hit path are logged and swallowed.
 */
using UnityEngine;
using Simulation;
using Svelto.IoC;
using System;

internal sealed class HitDispatcher
{
	[Inject]
	internal PlacementRules PlacementValidator { private get; set;}

	[Inject]
	internal MachineRegistry Weapons { private get; set;}
	
	[Inject]
	internal ITargetRegistry TargetStatus { private get; set;} 

	[Inject]
	internal TargetRigidbodyRegistry Rigidbodies { private get; set;}

	[Inject]
	internal ParentChildIndex TeamMembership { private get; set;}

	[Inject]
	internal HitInfoObservable HitObservable { private get; set; }

	public void FireShot(TargetType impactorType, RayHitInfo rayHit, bool isInstigatorLocal, ItemDescriptor hitterDescriptor, int targetID, Vector3 impactPos, Vector3 hitDirection)
	{
		// Hits on objects that have no parent for the impactor type are ignored.
		if (!TeamMembership.HasParent(impactorType, rayHit.targetID))
			return;

		// The victim's parent comes from the targetID argument, while simulatorId comes from the
		// ray's own target id.
		int localTargetID = TeamMembership.GetParent (TargetType.Player, targetID);

		bool targetIsLocal = TargetStatus.isLocalTarget (TargetType.Player, localTargetID);

		int simulatorId = TeamMembership.GetParent (impactorType, rayHit.targetID);

		bool hitTargetNotAvailable = !PlacementValidator.TemplateCubes(impactorType, simulatorId);
		
		if(!targetIsLocal && !hitTargetNotAvailable)
		{
			// Any exception from the registry lookups or the impact handling is logged, so one bad
			// hit does not propagate to the caller.
			try
			{
				BadgeEventSource targetData = Weapons.Get(impactorType, rayHit.targetID);

				Rigidbody impactorTrans = Rigidbodies.GetRigidbody(impactorType, rayHit.targetID);

				HandleCubeImpact(rayHit, isInstigatorLocal, targetIsLocal, hitterDescriptor, targetID, localTargetID, ref impactPos, ref hitDirection, targetData, impactorTrans, impactorType);
			}
			catch(Exception e)
			{
				Utility.Console.LogException(e);
			}
		}
	}

	void HandleCubeImpact(RayHitInfo rayHit, bool isInstigatorLocal, bool isVictimLocal, ItemDescriptor hitterDescriptor, int targetID, int localPlayerId, ref Vector3 impactPos, ref Vector3 hitDirection, BadgeEventSource data, Rigidbody impactorTrans, TargetType speculativeTargetType)
	{
		PlacedObject cube = data.GetCube(rayHit.hitCubeID);

		bool isUnblockable = false;

		if (cube != null)
		{
			isUnblockable = cube.GetOwner().protectionHealth > 0;
		}

		Rigidbody targetTrans = Rigidbodies.GetRigidbody (speculativeTargetType, rayHit.targetID);
		
		// The cube offset is rotated into world space and added to the body position, and
		// impactPos is then added as a further offset.
		Vector3 hitPosition = targetTrans.position + targetTrans.rotation * AimMath.GetCubeOffset(rayHit.hitCubeID, speculativeTargetType) + impactPos;
		
		Quaternion hitRotation = Quaternion.LookRotation (hitDirection);
		
		// FireShot calls this only with isVictimLocal false; a protected victim gives canHit
		// false, and its negation is passed as a separate flag.
		bool canHit = !TargetStatus.isProtected(TargetType.Player, localPlayerId);

		HitInfo hit = new HitInfo(speculativeTargetType, hitterDescriptor, canHit, true, false, hitPosition, hitRotation, hitDirection, isUnblockable, isInstigatorLocal, isVictimLocal, !canHit, targetTrans, true, false);
		
		HitObservable.Dispatch (ref hit);

		if(isInstigatorLocal == true)
		{
			// The push runs opposite the hit direction, with a magnitude equal to hitDirection's
			// length.
			ApplyForceToImpactor(targetTrans, -hitDirection, hitPosition);
		}
	}

	void ApplyForceToImpactor(Rigidbody targetRB, Vector3 visualForce, Vector3 point) 
	{
		ApplyImpactForceToRigidBodyCommand command = new ApplyImpactForceToRigidBodyCommand (targetRB, visualForce, visualForce.magnitude, point);

		command.Execute ();
	}
}
