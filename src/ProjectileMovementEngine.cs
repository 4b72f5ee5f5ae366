/*
 * Moves laser, rail and nano projectile nodes in straight lines each tick and retires those that
 * have gone too far or too long, or that are marked disabled. Nodes are kept in a dictionary keyed
 * by ID. Retirement is deferred: IDs go into a reset list, and that list is processed at the start
 * of the next Tick, before any movement. A nano projectile is retired by deactivating its game
 * object; any other projectile fires its reset signal and is marked inactive.
 */
using System;
using System.Collections.Generic;
using Simulation;
using Svelto.DataStructures;
using Svelto.ES;
using Svelto.Factories;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;
using Object = UnityEngine.Object;

sealed class ProjectileMovementEngine : INodeEngine<INode>, INodesEngine, IDependencyInjectable, ITickable
{
    /// <summary>
    /// Used only to look up the owning player's rigidbody when a projectile is first moved.
    /// </summary>
    [Inject] internal TargetRigidbodyRegistry rigidbodyRegistry { get; private set; }

    public ProjectileMovementEngine() { }

    void IDependencyInjectable.OnDependenciesInjected()
    {
    }

    public Type[] AcceptedNodes()
    {
        return new[] { typeof(LaserProjectileNode), typeof(RailProjectileNode), typeof(NanoProjectileNode) };
    }

    public void Add(INode obj)
    {
        if (obj is LaserProjectileNode || obj is RailProjectileNode || obj is NanoProjectileNode)
        {
            ProjectileNode node = obj as ProjectileNode;
            // Dictionary.Add throws if a node with the same ID is already tracked. The new node is
            // also queued for reset, so the next Tick puts it into its retired state before it
            // moves.
            _projectiles.Add(node.ID, node);
            AddToResetList(node.ID);
        }
    }

    public void Remove(INode obj)
    {
        if (obj is LaserProjectileNode || obj is RailProjectileNode || obj is NanoProjectileNode)
        {
            ProjectileNode node = obj as ProjectileNode;
            int id = node.ID;
            // The ID may still sit in the reset list; ProcessResetList skips IDs that are no
            // longer in the dictionary.
            _projectiles.Remove(id);
        }
    }

    public void Tick(float deltaTime)
    {
        // The reset list is drained before iterating, and MoveAndHandleProjectile only appends to
        // it. That way the dictionary is never changed while it is being enumerated.
        ProcessResetList();
        foreach (var node in _projectiles)
        {
            MoveAndHandleProjectile(node.Value);
        }
    }

    void MoveAndHandleProjectile(ProjectileNode projectile)
    {
        Transform transform = projectile.transformComponent.T;
        IProjectileMovementStatsComponent movementStats = projectile.projectileMovementStats;
        IProjectileAliveComponent aliveComponent = projectile.projectileAliveComponent;
        IProjectileTimeComponent timeComponent = projectile.projectileTimeComponent;
        IProjectileRangeComponent rangeComponent = projectile.projectileRangeComponent;
        IProjectileOwnerComponent ownerComponent = projectile.projectileOwnerComponent;

        if (transform.gameObject.activeInHierarchy && aliveComponent.active == true)
        {
            // Distance is measured from the stored start to where the transform was placed on the
            // previous tick, and it is taken before any start shift below.
            float dist = Vector3.Distance(movementStats.startPosition, transform.position);
            float startTime = timeComponent.startTime;
            float t = Time.time - startTime;

            if (aliveComponent.justFired)
            {
                aliveComponent.justFired = false;
                Rigidbody playerRigidbody = rigidbodyRegistry.GetRigidbody(TargetType.Player, ownerComponent.machineId);

                Vector3 playerVelocity = Vector3.zero;
                if (playerRigidbody != null)
                {
                    playerVelocity = playerRigidbody.velocity;
                }

                // Done once per firing: the start point is pushed forward by the owner's velocity
                // times the time already elapsed. If the owner has no registered rigidbody, the
                // start stays as it is.
                movementStats.startPosition += t * playerVelocity;
            }

            // A retired projectile returns here without being moved this tick.
            if (dist > rangeComponent.maxRange || t > timeComponent.maxTime || projectile.projectileStateComponent.disabled)
            {
                AddToResetList(projectile.ID);
                return;
            }

            CalculatePredictedProjectilePosition(t, projectile);

            transform.position = CalculatePosition(t, movementStats.startPosition, movementStats.startVelocity);
        }
    }

    void CalculatePredictedProjectilePosition(float time, ProjectileNode projectile)
    {
        IProjectileMovementStatsComponent movementStats = projectile.projectileMovementStats;
        IProjectileTimeComponent timeComponent = projectile.projectileTimeComponent;
        IPredictedProjectilePositionComponent predictedProjectilePosition = projectile.predictedProjectilePosition;

        // Samples the straight-line path one frame before and one frame after now, with the
        // earlier time clamped at zero. At t = 0.5 and deltaTime 0.02, currentPos is taken at 0.48
        // and nextPos at 0.52.
        float previousTime = Mathf.Max(time - Time.deltaTime, 0f);
        predictedProjectilePosition.currentPos = CalculatePosition(previousTime, movementStats.startPosition, movementStats.startVelocity);
        predictedProjectilePosition.nextPos = CalculatePosition(Time.time - timeComponent.startTime + Time.deltaTime, movementStats.startPosition, movementStats.startVelocity);

        float predictedDistance = Vector3.Distance(movementStats.startPosition, predictedProjectilePosition.nextPos);
        if (predictedDistance > projectile.projectileRangeComponent.maxRange)
        {
            // Clamps the next point to exactly max range along the start direction, so the
            // predicted point never lies past the range limit.
            predictedProjectilePosition.nextPos = movementStats.startPosition + (movementStats.startDirection * projectile.projectileRangeComponent.maxRange);
        }
    }

    Vector3 CalculatePosition(float time, Vector3 position, Vector3 velocity)
    {
        Vector3 pos = velocity * time;

        return position + pos;
    }

    void AddToResetList(int projectileID)
    {
        _resetProjectileList.Add(projectileID);
    }

    void ProcessResetList()
    {
        if (_resetProjectileList.Count > 0)
        {
            // Walks the list backwards and clears it at the end, so each queued ID is handled once
            // per call.
            for (int i = _resetProjectileList.Count - 1; i >= 0; i--)
            {
                int id = _resetProjectileList[i];

                ProjectileNode projectile;
                if (!_projectiles.TryGetValue(id, out projectile))
                    continue;

                if (projectile is NanoProjectileNode)
                {
                    if (projectile.transformComponent.T.gameObject.activeInHierarchy)
                    {
                        projectile.transformComponent.T.gameObject.SetActive(false);
                    }
                }
                else
                {
                    // The ID is passed by reference to the reset signal. Clearing the disabled
                    // flag lets the projectile pass the disabled check on its next use.
                    projectile.projectileAliveComponent.resetProjectile.Dispatch(ref id);
                    projectile.projectileAliveComponent.active = false;
                    projectile.projectileStateComponent.disabled = false;
                }
            }
        }

        _resetProjectileList.Clear();
    }

    readonly FasterList<int> _resetProjectileList = new FasterList<int>();

    readonly Dictionary<int, ProjectileNode> _projectiles = new Dictionary<int, ProjectileNode>();
}
