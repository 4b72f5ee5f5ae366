/*
 * Turns the state of a mech's legs into Fabric sound events. Each call to UpdateLegs folds all
 * legs into a set of combined flags, an average tier and the leg nearest the camera. It then moves
 * a shared sound anchor to that leg and passes the flags to ApplyStates, which compares each flag
 * with its stored value. Only changes fire sounds: loops start or stop, and one-shot sounds play
 * when a flag turns on. Every sound name is looked up in a table keyed by the bucketed tier 1, 5,
 * 9 or 11.
 */
using Fabric;
using Simulation;
using Svelto.DataStructures;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class CubeMechSoundPlayer
{
  /// <summary>
  /// Each table maps a bucketed tier (1, 5, 9, 11) to an event name. NormalizeTier must produce one
  /// of these keys before any lookup, or the indexer throws KeyNotFoundException.
  /// </summary>
  private static readonly Dictionary<int, string> idleSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518506758) }, { 5, StringResolver.ResolveString(1518506235) }, { 9, StringResolver.ResolveString(1518506200) }, { 11, StringResolver.ResolveString(1518506173) } };
  private static readonly Dictionary<int, string> walkSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518506130) }, { 5, StringResolver.ResolveString(1518506102) }, { 9, StringResolver.ResolveString(1518506090) }, { 11, StringResolver.ResolveString(1518506062) } };
  private static readonly Dictionary<int, string> runSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518506018) }, { 5, StringResolver.ResolveString(1518505996) }, { 9, StringResolver.ResolveString(1518506478) }, { 11, StringResolver.ResolveString(1518506440) } };
  private static readonly Dictionary<int, string> idleLoopSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518506410) }, { 5, StringResolver.ResolveString(1518506369) }, { 9, StringResolver.ResolveString(1518506360) }, { 11, StringResolver.ResolveString(1518506327) } };
  private static readonly Dictionary<int, string> hitSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518506318) }, { 5, StringResolver.ResolveString(1518506277) }, { 9, StringResolver.ResolveString(1518506268) }, { 11, StringResolver.ResolveString(1518506251) } };
  private static readonly Dictionary<int, string> chargingSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518507746) }, { 5, StringResolver.ResolveString(1518507737) }, { 9, StringResolver.ResolveString(1518507696) }, { 11, StringResolver.ResolveString(1518507695) } };
  private static readonly Dictionary<int, string> triggerSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518507654) }, { 5, StringResolver.ResolveString(1518507646) }, { 9, StringResolver.ResolveString(1518507606) }, { 11, StringResolver.ResolveString(1518507598) } };
  private static readonly Dictionary<int, string> triggerLoopSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518507558) }, { 5, StringResolver.ResolveString(1518507547) }, { 9, StringResolver.ResolveString(1518508024) }, { 11, StringResolver.ResolveString(1518507997) } };
  private static readonly Dictionary<int, string> destroyedStartSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518507954) }, { 5, StringResolver.ResolveString(1518507947) }, { 9, StringResolver.ResolveString(1518507916) }, { 11, StringResolver.ResolveString(1518507877) } };
  private static readonly Dictionary<int, string> destroyedEndSounds = new Dictionary<int, string>() { { 1, StringResolver.ResolveString(1518507870) }, { 5, StringResolver.ResolveString(1518507825) }, { 9, StringResolver.ResolveString(1518507796) }, { 11, StringResolver.ResolveString(1518507791) } };
  /// <summary>
  /// The value -1 means no leg has reported a tier yet. StartIdleLoop and StartTriggerLoop return
  /// early while it holds.
  /// </summary>
  private int tier = -1;
  /// <summary>
  /// Shared by all legs, so two legs reporting the same dfr value in one call produce only one step
  /// sound.
  /// </summary>
  private int lastStepFrame = -1;
  /// <summary>
  /// A non-null value marks the idle loop as playing and names the event that StopIdleLoop must
  /// stop.
  /// </summary>
  private string idleLoopEvent;
  /// <summary>
  /// A non-null value marks the trigger loop as playing, in the same way as idleLoopEvent.
  /// </summary>
  private string triggerLoopEvent;
  private bool isActive;
  private bool isHit;
  private bool isCharging;
  private bool isTriggered;
  private bool isDestroyed;
  private Transform soundRoot;
  private Transform cameraTransform;

  /// <summary>
  /// Creates a child GameObject at the owner's origin as the anchor for all sounds. It also caches
  /// the main camera's transform, so Camera.main must exist when this runs.
  /// </summary>
  public CubeMechSoundPlayer(GameObject owner)
  {
    GameObject gameObject = new GameObject(StringResolver.ResolveString(1518508301));
    this.soundRoot = gameObject.transform;
    this.soundRoot.parent = owner.transform;
    this.soundRoot.localPosition = Vector3.zero;
    this.soundRoot.localRotation = Quaternion.identity;
    this.cameraTransform = Camera.main.transform;
  }

  /// <summary>
  /// Does nothing when no EventManager instance exists; otherwise both loops are stopped and their
  /// event fields cleared.
  /// </summary>
  public void StopSounds()
  {
    if (!((UnityEngine.Object) EventManager.Instance != (UnityEngine.Object) null))
      return;
    this.StopIdleLoop();
    this.StopTriggerLoop();
  }

  public void PlayIdleSound(GameObject target)
  {
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.idleSounds[this.tier], EventAction.PlaySound, (object) null, target);
  }

  public void PlayWalkSound(CubeMechLeg leg, int stepCount, int forceMode)
  {
    this.PlayLegSound(leg, CubeMechSoundPlayer.walkSounds[this.tier], stepCount, forceMode);
  }

  public void PlayRunSound(CubeMechLeg leg, int stepCount, int forceMode)
  {
    this.PlayLegSound(leg, CubeMechSoundPlayer.runSounds[this.tier], stepCount, forceMode);
  }

  /// <summary>
  /// Unless forceMode is 1, a step sound needs stepCount of at least 1 and a dfr value different
  /// from the last played one. For example, two legs both at dfr 40 produce one sound, not two.
  /// </summary>
  private void PlayLegSound(CubeMechLeg leg, string eventName, int stepCount, int forceMode)
  {
    if (forceMode != 1 && (stepCount < 1 || leg.legGraphics.dfr == this.lastStepFrame))
      return;
    EventManager.Instance.PostEvent(eventName, EventAction.PlaySound, (object) null, ((UnityEngine.Component) leg).gameObject);
    this.lastStepFrame = leg.legGraphics.dfr;
  }

  /// <summary>
  /// Stops any running idle loop first, so a second start never leaves two loops playing.
  /// </summary>
  private void StartIdleLoop()
  {
    this.StopIdleLoop();
    if (this.tier < 0)
      return;
    this.idleLoopEvent = CubeMechSoundPlayer.idleLoopSounds[this.tier];
    this.PlayIdleSound(((UnityEngine.Component) this.soundRoot).gameObject);
    EventManager.Instance.PostEvent(this.idleLoopEvent, EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  private void StopIdleLoop()
  {
    if (this.idleLoopEvent == null)
      return;
    this.PlayIdleSound(((UnityEngine.Component) this.soundRoot).gameObject);
    EventManager.Instance.PostEvent(this.idleLoopEvent, EventAction.StopSound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
    this.idleLoopEvent = (string) null;
  }

  private void PlayHitSound()
  {
    this.PlayIdleSound(((UnityEngine.Component) this.soundRoot).gameObject);
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.hitSounds[this.tier], EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  private void PlayChargingSound()
  {
    this.PlayIdleSound(((UnityEngine.Component) this.soundRoot).gameObject);
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.chargingSounds[this.tier], EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  private void PlayDestroyedStartSound()
  {
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.destroyedStartSounds[this.tier], EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  private void PlayDestroyedEndSound()
  {
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.destroyedEndSounds[this.tier], EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  /// <summary>
  /// Starts the loop event, then the one-shot trigger sound, both on the sound anchor.
  /// </summary>
  private void StartTriggerLoop()
  {
    this.StopTriggerLoop();
    if (this.tier < 0)
      return;
    this.triggerLoopEvent = CubeMechSoundPlayer.triggerLoopSounds[this.tier];
    EventManager.Instance.PostEvent(this.triggerLoopEvent, EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
    EventManager.Instance.PostEvent(CubeMechSoundPlayer.triggerSounds[this.tier], EventAction.PlaySound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
  }

  private void StopTriggerLoop()
  {
    if (this.triggerLoopEvent == null)
      return;
    EventManager.Instance.PostEvent(this.triggerLoopEvent, EventAction.StopSound, (object) null, ((UnityEngine.Component) this.soundRoot).gameObject);
    this.triggerLoopEvent = (string) null;
  }

  /// <summary>
  /// Aggregates all legs, skipping any whose T is null. A leg counts as active when it is unlocked,
  /// or when it is stepping and has not landed yet. Charging needs IsCharging and upward movement
  /// together. The other flags are ORed across legs.
  /// </summary>
  public void UpdateLegs(FasterList<CubeMechLeg> legs)
  {
    Vector3 vector3 = this.cameraTransform.position;
    bool active = false;
    bool hit = false;
    bool charging = false;
    bool triggered = false;
    bool destroyed = false;
    float tierSum = 0.0f;
    int tierCount = 0;
    float closestDistance = float.MaxValue;
    CubeMechLeg closestLeg = (CubeMechLeg) null;
    for (int index = 0; index < legs.Count; ++index)
    {
      CubeMechLeg leg = legs[index];
      ProjectileState legData = leg.legData;
      CubeMechLegGraphics legGraphics = leg.legGraphics;
      if (!((UnityEngine.Object) leg.T == (UnityEngine.Object) null))
      {
        active |= !legData.isLocked || legGraphics.isStepping && !legGraphics.hasLanded;
        hit |= legData.isHit;
        charging |= legData.IsCharging() && legGraphics.isMovingUpwards;
        triggered |= legData.isTriggered;
        destroyed |= legData.isDestroyed;
        tierSum += (float) leg.tier;
        ++tierCount;
        // Squared distance is enough to find the nearest leg and saves a square root.
        float sqrMagnitude = (leg.T.position - vector3).sqrMagnitude;
        if ((double) sqrMagnitude < (double) closestDistance)
        {
          closestDistance = sqrMagnitude;
          closestLeg = leg;
        }
      }
    }
    // When no leg is counted, the previous tier is kept. Tiers 3, 4 and 6 average to 4.33, which
    // rounds to 4 and becomes bucket 1. An average of 4.5 rounds to even, giving 4.
    if (tierCount > 0)
    {
      this.tier = Mathf.RoundToInt(tierSum / (float) tierCount);
      this.NormalizeTier();
    }
    // The anchor follows the leg nearest the camera, so loops and one-shots are heard from that
    // leg.
    if ((UnityEngine.Object) closestLeg != (UnityEngine.Object) null)
      this.soundRoot.position = closestLeg.position;
    if (legs.Count == 0)
    {
      active = false;
      triggered = false;
    }
    this.ApplyStates(active, hit, charging, triggered, destroyed);
  }

  /// <summary>
  /// A hit suppresses the active flag, so the idle loop stops while any leg is hit. Active is
  /// applied before hit, so that stop comes before the hit sound.
  /// </summary>
  private void ApplyStates(bool active, bool hit, bool charging, bool triggered, bool destroyed)
  {
    if (hit)
      active = false;
    this.SetActiveState(active);
    this.SetHitState(hit);
    this.SetChargingState(charging);
    this.SetTriggeredState(triggered);
    this.SetDestroyedState(destroyed);
  }

  /// <summary>
  /// Starts the idle loop when the flag turns on and stops it when the flag turns off. An unchanged
  /// flag fires nothing.
  /// </summary>
  private void SetActiveState(bool value)
  {
    if (!this.isActive && value)
    {
      this.isActive = value;
      this.StartIdleLoop();
    }
    else if (this.isActive && !value)
    {
      this.isActive = value;
      this.StopIdleLoop();
    }
    this.isActive = value;
  }

  /// <summary>
  /// Plays the hit sound only when the flag turns on. Turning off is silent.
  /// </summary>
  private void SetHitState(bool value)
  {
    if (!this.isHit && value)
    {
      this.isHit = value;
      this.PlayHitSound();
    }
    this.isHit = value;
  }

  /// <summary>
  /// Plays the charging sound only when the flag turns on.
  /// </summary>
  private void SetChargingState(bool value)
  {
    if (!this.isCharging && value)
    {
      this.isCharging = value;
      this.PlayChargingSound();
    }
    this.isCharging = value;
  }

  /// <summary>
  /// Starts the trigger loop when the flag turns on and stops it when the flag turns off.
  /// </summary>
  private void SetTriggeredState(bool value)
  {
    if (!this.isTriggered && value)
    {
      this.isTriggered = value;
      this.StartTriggerLoop();
    }
    else if (this.isTriggered && !value)
    {
      this.isTriggered = value;
      this.StopTriggerLoop();
    }
    this.isTriggered = value;
  }

  /// <summary>
  /// Plays the start sound when the flag turns on and the end sound when it turns off.
  /// </summary>
  private void SetDestroyedState(bool value)
  {
    if (!this.isDestroyed && value)
    {
      this.isDestroyed = value;
      this.PlayDestroyedStartSound();
    }
    else if (this.isDestroyed && !value)
    {
      this.isDestroyed = value;
      this.PlayDestroyedEndSound();
    }
    this.isDestroyed = value;
  }

  /// <summary>
  /// Folds the rounded average into a table key: 1–4 becomes 1, 5–8 becomes 5, 9–10 becomes 9, and
  /// anything above 10 becomes 11. Values of 0 or below are left unchanged.
  /// </summary>
  private void NormalizeTier()
  {
    if (this.tier >= 1 && this.tier <= 4)
      this.tier = 1;
    else if (this.tier >= 5 && this.tier <= 8)
      this.tier = 5;
    else if (this.tier >= 9 && this.tier <= 10)
      this.tier = 9;
    else if (this.tier > 10)
      this.tier = 11;
  }
}
