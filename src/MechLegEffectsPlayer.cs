/*
 * Plays and stops particle effects for one mech leg. Each effect's transform and particle systems
 * are looked up in the leg's MechLegEffects by the Effect enum value. Jumping and landing clear
 * their pending flags on the leg graphics after playing. Skidding starts only while it is hidden,
 * and it stays marked as showing until StopSkiddingEffect hides it again.
 */
using Simulation;
using UnityEngine;

internal sealed class MechLegEffectsPlayer
{
	public MechLegEffectsPlayer()
	{
	}

	public void PlayJumpingEffect(CubeMechLeg leg, Vector3 position)
	{
		this.PlayEffect(leg, position, MechLegEffects.Effect.JumpingEffect);
		leg.legGraphics.jumpingEffectPending = false;
	}

	public void PlayLandingEffect(CubeMechLeg leg, Vector3 position)
	{
		this.PlayEffect(leg, position, MechLegEffects.Effect.LandingEffect);
		leg.legGraphics.landingEffectPending = false;
	}

	public void PlayWalkingEffect(CubeMechLeg leg, Vector3 position)
	{
		this.PlayEffect(leg, position, MechLegEffects.Effect.WalkingEffect);
	}

	public void PlaySkiddingEffect(CubeMechLeg leg, Vector3 position)
	{
		MechLegEffects legEffects = leg.legEffects;
		BipedCubeGraphics legGraphics = leg.legGraphics;
		// Starting the effect only when it was hidden keeps repeated calls during a skid from
		// restarting it.
		if (legEffects.skiddingEffectHidden)
		{
			this.PlayEffect(leg, position, MechLegEffects.Effect.SkiddingEffect);
		}
		legEffects.skiddingEffectHidden = false;
		if (!legGraphics.isSkidding)
		{
			legGraphics.isSkidding = true;
		}
	}

	public void StopSkiddingEffect(CubeMechLeg leg)
	{
		this.StopEffect(leg, MechLegEffects.Effect.SkiddingEffect);
		leg.legEffects.skiddingEffectHidden = true;
		leg.legGraphics.isSkidding = false;
	}

	private void PlayEffect(CubeMechLeg leg, Vector3 position, MechLegEffects.Effect effect)
	{
		MechLegEffects legEffects = leg.legEffects;
		ParticleSystem particleSystem = null;
		// Moves the effect to a fixed local offset 0.1 above the origin; StopEffect puts it back
		// at zero.
		legEffects.effectsTransform[(int)effect].localPosition = Vector3.zero + this.effectOffset;
		for (int i = 0; i < legEffects.particleSystems[(int)effect].Length; i++)
		{
			particleSystem = legEffects.particleSystems[(int)effect][i];
			if (particleSystem != null)
			{
				// A system that is still running is stopped and cleared first, so the effect
				// restarts from the beginning instead of adding to old particles.
				if (particleSystem.IsAlive(true))
				{
					particleSystem.Stop(true);
					particleSystem.Clear(true);
				}
				// A tiny Simulate step with restart set to true resets the system's time before
				// Play.
				particleSystem.Simulate(0.0001f, true, true);
				particleSystem.Play(true);
			}
		}
	}

	private void StopEffect(CubeMechLeg leg, MechLegEffects.Effect effect)
	{
		MechLegEffects legEffects = leg.legEffects;
		ParticleSystem particleSystem = null;
		legEffects.effectsTransform[(int)effect].localPosition = Vector3.zero;
		for (int i = 0; i < legEffects.particleSystems[(int)effect].Length; i++)
		{
			particleSystem = legEffects.particleSystems[(int)effect][i];
			if (particleSystem != null)
			{
				particleSystem.Stop(true);
				particleSystem.Clear(true);
			}
		}
	}

	private Vector3 effectOffset = new Vector3(0f, 0.1f, 0f);
}
