/*
 * Animates the smoke trail of rail projectiles. Add and Remove keep nodes in a dictionary keyed by
 * ID and subscribe to each node's reset event. That event calls ActivateProjectile, which hides
 * the mesh and glow, lengthens the beam trail and enables fading. Each tick, every node whose
 * object is active has its smoke stretched to the distance travelled, retiled, spun, widened and
 * faded. When the fade reaches 1, the node is reset: its object is deactivated and its smoke,
 * material values and trail are restored, so Tick skips it until it is reactivated.
 */
using Simulation;
using Svelto.ES;
using System;
using System.Collections.Generic;
using UnityEngine;

internal sealed class RailProjectileTrailEngine : Svelto.ES.INodeEngine<Svelto.ES.INode>, Svelto.ES.INodesEngine, Svelto.Ticker.ITickable
{
    Dictionary<int, RailProjectileTrailNode> nodes = new Dictionary<int, RailProjectileTrailNode>();

    public System.Type[] AcceptedNodes()
    {
        return new System.Type[]
        {
            typeof (RailProjectileTrailNode)
        };
    }

    public void Add(Svelto.ES.INode obj)
    {
        if (obj is RailProjectileTrailNode)
        {
            RailProjectileTrailNode node = obj as RailProjectileTrailNode;

            // Dictionary.Add throws ArgumentException if a node with the same ID is already
            // registered.
            nodes.Add(node.ID, node);
            // Remove detaches this handler, so a removed node's reset event no longer reaches this
            // engine.
            node.projectileAliveComponent.resetProjectile.subscribers += OnResetProjecitle;
        }
    }

    public void Remove(Svelto.ES.INode obj)
    {
        if (obj is RailProjectileTrailNode)
        {
            RailProjectileTrailNode node = obj as RailProjectileTrailNode;

            nodes.Remove(node.ID);
            node.projectileAliveComponent.resetProjectile.subscribers -= OnResetProjecitle;
        }
    }

    public void Tick(float deltaTime)
    {
        var nodesEnumerator = nodes.GetEnumerator();
        while (nodesEnumerator.MoveNext())
        {
            RailProjectileTrailNode node = nodesEnumerator.Current.Value;
            // Inactive objects are skipped, including those deactivated by ResetProjectile.
            if (node != null && node.transformComponent.T.gameObject.activeInHierarchy)
            {
                ResizeSmoke(node);
                UpdateSmokeTiling(node);
                RotateSmoke(node, deltaTime);
                ScaleSmoke(node, deltaTime);
                FadeSmokeStart(node, deltaTime);
            }
        }
    }

    private void ResizeSmoke(RailProjectileTrailNode node)
    {
        var trailEffects = node.trailEffects;
        var movementComponent = node.movementComponent;
        var transform = node.transformComponent.T;
        var earlyPosition = movementComponent.startPosition;
        var latePosition = transform.position;
        // The smoke's z scale equals the straight-line distance from the start position to the
        // current position; after travelling 40 units it is 40.
        var distance = Vector3.Distance(earlyPosition, latePosition);
        var newScale = trailEffects.smoke.localScale;
        newScale.z = distance;
        trailEffects.smoke.localScale = newScale;
    }

    private void RotateSmoke(RailProjectileTrailNode node, float deltaTime)
    {
        Transform smokeTransform = node.trailEffects.smoke;
        var rotation = smokeTransform.localRotation;
        Vector3 prevRotation = rotation.eulerAngles;
        // The spin accumulates: with a rate of 90 and a deltaTime of 0.5, the z angle grows by 45
        // degrees.
        prevRotation.z += node.trailEffects.smokeRotateRate * deltaTime;
        rotation.eulerAngles = prevRotation;
        smokeTransform.localRotation = rotation;
    }

    private void ScaleSmoke(RailProjectileTrailNode node, float deltaTime)
    {
        var trailEffects = node.trailEffects;
        var transform = trailEffects.smoke;
        Vector3 newScale = transform.localScale;
        // The diameter grows linearly with time on x and y only, leaving z to ResizeSmoke.
        newScale.x += node.trailEffects.smokeDiameterScaleRate * deltaTime;
        newScale.y += node.trailEffects.smokeDiameterScaleRate * deltaTime;
        transform.localScale = newScale;
    }

    private void UpdateSmokeTiling(RailProjectileTrailNode node)
    {
        var trailEffects = node.trailEffects;
        var movementComponent = node.movementComponent;
        var transform = node.transformComponent.T;
        var earlyPosition = movementComponent.startPosition;
        var latePosition = transform.position;
        var distance = Vector3.Distance(earlyPosition, latePosition);
        // Tiling scales with trail length: 40 units × a tilingScale of 0.5 gives 20.
        trailEffects.smokeMaterial.SetFloat(StringResolver.ResolveString(1518505299), distance * trailEffects.tilingScale);
    }

    private void FadeSmokeStart(RailProjectileTrailNode node, float deltaTime)
    {
        var trailEffects = node.trailEffects;
        var timeSpawn = (Time.time - node.projectileTimeComponent.startTime);
        // Fading starts only after ActivateProjectile has set allowFadeSmoke and smokeFadeDelay
        // seconds have passed since startTime.
        if (trailEffects.allowFadeSmoke && timeSpawn > trailEffects.smokeFadeDelay)
        {
            if (trailEffects.currentSmokeFadeAmount < 1f)
            {
                var movementComponent = node.movementComponent;
                var transform = node.transformComponent.T;
                var earlyPosition = movementComponent.startPosition;
                var latePosition = transform.position;
                var distance = Vector3.Distance(earlyPosition, latePosition);
                // The step is divided by the trail length, so longer trails fade more slowly. At
                // 10 units per second, a deltaTime of 0.02 and a distance of 50, each tick adds
                // 0.004, reaching 1 after 250 ticks.
                var parentPerUnit = trailEffects.smokeFadeUnitsPerSecond * deltaTime / distance;
                trailEffects.currentSmokeFadeAmount += parentPerUnit;
                // The clamp keeps the material value at most 1. The reset then happens on the
                // following tick, once the amount is no longer below 1.
                if (trailEffects.currentSmokeFadeAmount > 1)
                {
                    trailEffects.currentSmokeFadeAmount = 1;
                }
                trailEffects.smokeMaterial.SetFloat(StringResolver.ResolveString(1518505294), trailEffects.currentSmokeFadeAmount);
            }
            else
            {
                ResetProjectile(node);
            }
        }
    }

    void OnResetProjecitle(IProjectileAliveComponent projectileAliveComponent, int nodeID)
    {
        // Throws KeyNotFoundException if the ID does not belong to a registered node.
        ActivateProjectile(nodes[nodeID]);
    }

    private void ResetProjectile(RailProjectileTrailNode node)
    {
        // Undoes everything the tick and ActivateProjectile change: material values go to zero,
        // the smoke returns to its original scale and zero z rotation, and the trail gets its
        // original time back.
        node.transformComponent.T.gameObject.SetActive(false);
        node.trailEffects.projectileMesh.SetActive(true);
        node.trailEffects.projectileGlow.SetActive(true);
        node.trailEffects.allowFadeSmoke = false;
        node.trailEffects.currentSmokeFadeAmount = 0;
        // Clears the material property that FadeSmokeStart writes; the next line clears the one
        // that UpdateSmokeTiling writes.
        node.trailEffects.smokeMaterial.SetFloat(StringResolver.ResolveString(1518505294), 0f);
        node.trailEffects.smokeMaterial.SetFloat(StringResolver.ResolveString(1518505299), 0f);
        node.trailEffects.currentSmokeFadeAmount = 0;
        node.trailEffects.smoke.localScale = node.trailEffects.originalSmokeScale;
        Quaternion smokeRotation = node.trailEffects.smoke.localRotation;
        Vector3 prevRotation = smokeRotation.eulerAngles;
        prevRotation.z = 0;
        smokeRotation.eulerAngles = prevRotation;
        node.trailEffects.smoke.localRotation = smokeRotation;
        node.trailEffects.projectileTrail.time = node.trailEffects.originalBeamCollapseTime;
    }

    private void ActivateProjectile(RailProjectileTrailNode node)
    {
        IRailProjectileTrailComponent trailEffects = node.trailEffects;
        trailEffects.projectileMesh.SetActive(false);
        trailEffects.projectileGlow.SetActive(false);
        trailEffects.allowFadeSmoke = true;
        // The trail time becomes the original time times the multiplier, for example 0.2 × 3 =
        // 0.6. ResetProjectile sets it back to the original.
        trailEffects.projectileTrail.time = trailEffects.originalBeamCollapseTime * trailEffects.beamCollapseTimeMultiplier;
    }
}
