/*
 * Computes the firing direction for a weapon node and the muzzle position it fires from. The base
 * direction comes from the target point, the replicated aim direction or the weapon's vertical
 * transform, depending on ownership and aiming state. For weapons owned by the local player, a
 * random spread cone sized by accuracy is then added.
 */
#pragma warning disable 109

using Utility;
using UnityEngine.EventSystems;
using ExitGames.Client.Photon;
using UnityEngine.SceneManagement;
using UnityEngine.UI.StandaloneInput;
using UnityEngine.UI;
using Svelto.ServiceLayer;
using Svelto.ES.Legacy;
using Svelto.DataStructures;
using Simulation;
using Bolt;
using RPC;
using UnityEngine;
using BoltInternal;
using System;
using Svelto.Tasks;
using Fabric;
using Svelto.Observer;
using Svelto.Command;
using Svelto.Context;
using ExitGames.Client.Photon.LoadBalancing;
using Svelto.Command.Dispatcher;
using Svelto.ES;
using System.Runtime.Serialization.Formatters.Binary;
using Svelto.Tasks.Internal;
using Svelto.IoC;


internal static class WeaponAim
{
	public static UnityEngine.Vector3 ComputeAimDirection(UnityEngine.Vector3 origin, Simulation.SmartWeaponFireNode node)
	{
		UnityEngine.Vector3 direction = UnityEngine.Vector3.zero;
		// The target point is used only for the local owner's steady aim. Other non-AI weapons use
		// the replicated direction, and everything else uses the barrel's forward vector.
		if (!node.aimingVariablesComponent.changingAimQuickly && !node.aimingVariablesComponent.largeAimOffset && node.ownerComponent.weaponOwnedByMe)
		{
			direction = (node.aimingVariablesComponent.targetPoint - origin).normalized;
		}
		else if (!node.ownerComponent.ownedByAi && !node.ownerComponent.weaponOwnedByMe)
		{
			direction = node.aimingVariablesComponent.direction;
		}
		else
		{
			direction = node.weaponRotationTransformsComponent.verticalTransform.forward;
		}
		if (node.ownerComponent.weaponOwnedByMe)
		{
			direction = ApplySpread(direction, node.weaponAccuracyComponent.totalAccuracy);
		}
		return direction;
	}

	private static UnityEngine.Vector3 ApplySpread(UnityEngine.Vector3 direction, float accuracy)
	{
		float spreadFactor = RandomSource.NextUnitFloat();
		float angle = RandomSource.NextAngleDegrees();
		// Accuracy is in degrees and 0.017453292 converts it to radians. At 1 degree the tangent
		// is about 0.01746, which is the offset length at full spread.
		float spreadTangent = UnityEngine.Mathf.Tan(accuracy * 0.017453292f);
		UnityEngine.Vector3 perpendicular = GetPerpendicular(direction);
		// Rotating a perpendicular vector about the direction by a random angle picks a random
		// side of the cone.
		UnityEngine.Vector3 rotated = UnityEngine.Quaternion.AngleAxis(angle, direction) * perpendicular;
		UnityEngine.Vector3 offset = spreadTangent * spreadFactor * rotated;
		UnityEngine.Vector3 result = (direction + offset).normalized;
		return result;
	}

	private static UnityEngine.Vector3 GetPerpendicular(UnityEngine.Vector3 direction)
	{
		UnityEngine.Vector3 cross = UnityEngine.Vector3.Cross(direction, UnityEngine.Vector3.up);
		// A direction close to vertical makes the cross product with up almost zero, so forward is
		// used instead; 0.1 is the squared-length cutoff.
		if (cross.sqrMagnitude < 0.1f)
		{
			cross = UnityEngine.Vector3.Cross(direction, UnityEngine.Vector3.forward);
		}
		return cross.normalized;
	}

	public static UnityEngine.Vector3 GetMuzzlePosition(Simulation.IWeaponMuzzleFlash muzzleFlash)
	{
		if (muzzleFlash != null && muzzleFlash.muzzleFlashLocations != null)
		{
			// activeMuzzleFlash indexes into the locations array.
			return muzzleFlash.muzzleFlashLocations[muzzleFlash.activeMuzzleFlash].position;
		}
		// When the muzzle data is missing, an exception is logged and the world origin is
		// returned.
		Utility.Console.LogException(new System.Exception(StringResolver.ResolveString(1518511709)));
		return UnityEngine.Vector3.zero;
	}
}
