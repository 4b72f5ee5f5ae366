/*
 * Lets the local player spot enemy players and keeps the spotted set current. A spot input is
 * limited to one per 0.1 seconds and blocked for 5 seconds after a failed attempt. It picks the
 * unblocked player whose centre of mass lies closest to the view ray, sends an EnemySpotted
 * network event and records the target. ForceSpotted records a target without sending. Each entry
 * expires 15 seconds after it was last registered, or earlier when the player or target is removed
 * or ignored. When the local player is spotted, a marker shows for 15 seconds.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Fabric;
using Simulation;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

internal sealed class SpottedEnemyTracker : ComponentBase2, IDependencyInjectable, IInputComponent, IComponent, ITickable
{
    /// <summary>
    /// Created in OnDependenciesInjected, so input, ticks and removals must come after injection.
    /// Each target id appears at most once because every add checks Find first.
    /// </summary>
    private List<SpottedEntry> spottedEntries;
    /// <summary>
    /// Ignored ids can't be spotted by input and have any entry dropped. ForceSpotted does not
    /// consult this set.
    /// </summary>
    private HashSet<int> ignoredTargets = new HashSet<int>();
    /// <summary>
    /// Starting at -5 means the failure cooldown has already passed once the clock is above zero,
    /// since Now() + 5 then exceeds 5. The -0.1 below does the same for the input rate limit.
    /// </summary>
    private float lastFailedSpotTime = -5f;
    private float lastSpotInputTime = -0.1f;
    private Transform cameraTransform;
    private SpottedMarkerView markerView;
    /// <summary>
    /// A value at or below zero means the local player is not currently marked as spotted.
    /// </summary>
    private float selfSpottedTime = -1f;
    /// <summary>
    /// The listener delegates start as empty methods, so raising them with no subscribers needs no
    /// null check.
    /// </summary>
    private Action<int> spottedListeners = delegate { };
    private Action<int> lostListeners = delegate { };
    private Action<int> destroyedListeners = delegate { };
    private Action<float> timerListeners = delegate { };

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddSpottedListener(Action<int> listener)
    {
        spottedListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveSpottedListener(Action<int> listener)
    {
        spottedListeners -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddLostListener(Action<int> listener)
    {
        lostListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveLostListener(Action<int> listener)
    {
        lostListeners -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddDestroyedListener(Action<int> listener)
    {
        destroyedListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveDestroyedListener(Action<int> listener)
    {
        destroyedListeners -= listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void AddTimerListener(Action<float> listener)
    {
        timerListeners += listener;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    public void RemoveTimerListener(Action<float> listener)
    {
        timerListeners -= listener;
    }

    void IDependencyInjectable.OnDependenciesInjected()
    {
        spottedEntries = new List<SpottedEntry>();
        // Both removal paths go through RemoveTarget, which drops the entry and raises the
        // destroyed event even when no entry existed.
        Subscriptions.AddPlayerRemovedListener(item => RemoveTarget(item.Id));
        DeathFeedSource.AddTargetRemovedListener(RemoveTarget);
    }

    [Inject]
    public ParentChildIndex Entities { private get; set; }

    [Inject]
    public GameObjectMap TargetViews { private get; set; }

    [Inject]
    public TargetRigidbodyRegistry Rigidbodies { private get; set; }

    [Inject]
    public ColliderLookup Colliders { private get; set; }

    [Inject]
    public IMatchState Spotter { private get; set; }

    [Inject]
    public ITargetRegistry TargetStatusQuery { private get; set; }

    [Inject]
    public PlacementRules Relations { private get; set; }

    [Inject]
    public CubeEventsRegistry Subscriptions { private get; set; }

    [Inject]
    public NetworkEventSender Network { private get; set; }

    [Inject]
    internal CommandBuilder Commands { private get; set; }

    [Inject]
    internal CubeDamageEvents DeathFeedSource { private get; set; }

    private void SendSpotted(int targetId)
    {
        // The network event carries only the target id, and the same id is registered locally
        // straight away.
        Network.SendEvent(NetworkEvents.NetworkEvent.EnemySpotted, new ByteValueSerializer(targetId));
        RegisterSpotted(targetId);
    }

    private void NotifyRemoved(int targetId)
    {
        destroyedListeners(targetId);
    }

    public void ForceSpotted(int targetId)
    {
        RegisterSpotted(targetId);
    }

    private void RemoveTarget(int targetId)
    {
        spottedEntries.RemoveAll(entry => entry.TargetId == targetId);
        NotifyRemoved(targetId);
    }

    public void HandleCharacterInput(InputCharacterData input)
    {
        // Spotting requires the input value at index 11 to be above zero, the local player to pass
        // IsLiveTarget, and more than 0.1 seconds since the last accepted input.
        if (input.data[11] > 0f && Relations.IsLiveTarget(TargetType.Player, TargetStatusQuery.GetLocalTargetId()) && TimeSinceLastSpotInput() > 0.1f)
        {
            // The timestamp updates even during the failure cooldown, so held input replays the
            // failed sound at most every 0.1 seconds.
            lastSpotInputTime = Now();
            if (TimeSinceFailedSpot() > 5f)
            {
                int targetId = FindTargetUnderCrosshair();
                if (targetId != -1 && !ignoredTargets.Contains(targetId))
                {
                    // Spotting a target that is already listed does nothing: no event is sent,
                    // nothing is refreshed, and there is no failure cooldown.
                    if (spottedEntries.Find(entry => entry.TargetId == targetId) == null)
                    {
                        SendSpotted(targetId);
                    }
                }
                else
                {
                    // Finding no target, or an ignored one, starts the 5 second cooldown and tells
                    // timer listeners its length.
                    lastFailedSpotTime = Now();
                    timerListeners(5f);
                    PlayFailedSound();
                }
            }
            else
            {
                PlayFailedSound();
            }
        }
    }

    public void IgnoreTarget(int targetId)
    {
        ignoredTargets.Add(targetId);
        SpottedEntry entry = spottedEntries.Find(candidate => candidate.TargetId == targetId);
        if (entry != null)
        {
            spottedEntries.Remove(entry);
            NotifyRemoved(targetId);
        }
    }

    public void StopIgnoringTarget(int targetId)
    {
        ignoredTargets.Remove(targetId);
    }

    public void SetMarkerView(SpottedMarkerView view)
    {
        markerView = view;
    }

    public void Tick(float dt)
    {
        float now = Now();
        // Expired entries are marked with id -1 and removed after the loop, because removing
        // inside the indexed loop would skip the next entry. For example, an entry last seen at
        // 100 goes on the first tick after 115.
        for (int i = 0; i < spottedEntries.Count; i++)
        {
            SpottedEntry entry = spottedEntries[i];
            if (Elapsed(entry.LastSeenTime, now) > 15f)
            {
                NotifyRemoved(entry.TargetId);
                entry.TargetId = -1;
            }
        }
        spottedEntries.RemoveAll(entry => entry.TargetId == -1);
        if (selfSpottedTime > 0f && Elapsed(selfSpottedTime, now) > 15f)
        {
            selfSpottedTime = -1f;
        }
    }

    private void RegisterSpotted(int targetId)
    {
        // Enemies raise the spotted event on every registration, including repeats. Only a new
        // entry plays the voice line; a repeat just refreshes LastSeenTime and restarts its 15
        // seconds.
        if (!TargetStatusQuery.IsOnLocalTeam(TargetType.Player, targetId))
        {
            spottedListeners(targetId);
            SpottedEntry entry = spottedEntries.Find(candidate => candidate.TargetId == targetId);
            if (entry == null)
            {
                PlaySpottedVoice(targetId);
                spottedEntries.Add(new SpottedEntry(targetId, Now()));
            }
            else
            {
                entry.LastSeenTime = Now();
            }
        }
        else if (TargetStatusQuery.IsLocalPlayer(TargetType.Player, targetId))
        {
            markerView.Show(15f);
            selfSpottedTime = Now();
            PlaySelfSpottedSound();
            lostListeners(targetId);
        }
    }

    private int FindTargetUnderCrosshair()
    {
        float bestOffset = float.MaxValue;
        int bestTarget = -1;
        if (cameraTransform == null)
        {
            cameraTransform = Camera.main.transform;
        }
        Vector3 cameraPosition = cameraTransform.position;

        foreach (int targetId in TargetStatusQuery.GetTargetIds(TargetType.Player))
        {
            // Views and rigidbodies are keyed by the child id from Entities, while the method
            // returns the player target id.
            int childId = Entities.GetValue(TargetType.Player, targetId);
            GameObject targetObject = TargetViews.GetObject(TargetType.Player, childId);
            if (targetObject == null)
            {
                continue;
            }

            Rigidbody body = Rigidbodies.GetRigidbody(TargetType.Player, childId);
            // Skips targets whose squared distance from the camera exceeds 81796; the same bound
            // is the top of the tolerance ramp below.
            if ((body.worldCenterOfMass - cameraPosition).sqrMagnitude > 81796f)
            {
                continue;
            }

            Vector3 toTarget = body.worldCenterOfMass - cameraPosition;
            float distanceSqr = Vector3.Dot(toTarget, toTarget);
            float alongView = Vector3.Dot(toTarget, cameraTransform.forward);
            if (alongView <= 0f)
            {
                continue;
            }
            // Gives the squared distance from the view ray by Pythagoras. toTarget (3,0,4) with
            // forward (0,0,1) gives 25 - 4*4 = 9.
            float offsetSqr = distanceSqr - alongView * alongView;

            Bounds bounds = Colliders.adfc(TargetType.Player, childId).GetRoot().GetBounds();
            float extentsSqr = bounds.extents.sqrMagnitude;
            float toleranceScale = 1f;
            // The scale is 1 up to a squared distance of 100 and rises linearly to 25 at 81796. At
            // 40948 it is 13.
            if (distanceSqr > 100f)
            {
                toleranceScale = Mathf.Lerp(1f, 25f, Mathf.InverseLerp(100f, 81796f, distanceSqr));
            }

            RaycastHit hit;
            // A candidate must lie within squared extents times 1.414 times the scale, beat the
            // best offset so far, and have the centre linecast hit something. If that linecast
            // hits nothing, the candidate is rejected.
            if (offsetSqr < extentsSqr * 1.414f * toleranceScale && offsetSqr < bestOffset && Physics.Linecast(cameraPosition, body.worldCenterOfMass, out hit, LayerMasks.LayerMask14))
            {
                if (GameObjectResolver.GetRootGameObject(hit.collider.transform) == targetObject)
                {
                    bestOffset = offsetSqr;
                    bestTarget = targetId;
                }
                else
                {
                    // When something else blocks the centre, the target still counts if a line to
                    // any of its eight bound corners hits nothing or hits the target itself.
                    Transform bodyTransform = body.transform;
                    foreach (Vector3 corner in GetBoundsCorners(bounds))
                    {
                        Vector3 worldCorner = bodyTransform.TransformPoint(corner);
                        bool blocked = Physics.Linecast(cameraPosition, worldCorner, out hit, LayerMasks.LayerMask14);
                        if (!blocked || GameObjectResolver.GetRootGameObject(hit.collider.transform) == targetObject)
                        {
                            bestOffset = offsetSqr;
                            bestTarget = targetId;
                            break;
                        }
                    }
                }
            }
        }

        return bestTarget;
    }

    private Vector3[] GetBoundsCorners(Bounds bounds)
    {
        // Each corner is the center plus one of the eight sign combinations of the extents.
        Vector3[] corners = new Vector3[8];
        corners[0] = bounds.center + bounds.extents;
        corners[1] = bounds.center - bounds.extents;
        corners[2] = bounds.center + new Vector3(bounds.extents.x, bounds.extents.y, -bounds.extents.z);
        corners[3] = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, -bounds.extents.z);
        corners[4] = bounds.center + new Vector3(-bounds.extents.x, -bounds.extents.y, bounds.extents.z);
        corners[5] = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, bounds.extents.z);
        corners[6] = bounds.center + new Vector3(bounds.extents.x, -bounds.extents.y, -bounds.extents.z);
        corners[7] = bounds.center + new Vector3(-bounds.extents.x, bounds.extents.y, bounds.extents.z);
        return corners;
    }

    private void PlaySpottedVoice(int targetId)
    {
        Commands.Build<AudioCommand>().Inject(StringResolver.ResolveString(1518503666)).Execute();
    }

    private void PlaySelfSpottedSound()
    {
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518503637), EventAction.PlaySound);
    }

    private void PlayFailedSound()
    {
        EventManager.Instance.PostEvent(StringResolver.ResolveString(1518559468), EventAction.PlaySound);
    }

    private float Elapsed(float from, float to)
    {
        return to - from;
    }

    private float TimeSinceFailedSpot()
    {
        return Elapsed(lastFailedSpotTime, Now());
    }

    private float TimeSinceLastSpotInput()
    {
        return Elapsed(lastSpotInputTime, Now());
    }

    private float Now()
    {
        // All timers use realtimeSinceStartup, so cooldowns and expiry run in real seconds
        // regardless of Time.timeScale.
        return Time.realtimeSinceStartup;
    }

    private sealed class SpottedEntry
    {
        public int TargetId;
        public float LastSeenTime;

        public SpottedEntry(int targetId, float lastSeenTime)
        {
            TargetId = targetId;
            LastSeenTime = lastSeenTime;
        }
    }
}
