/*
 * Keeps one pooled reticle per locked target, parents it to the local player's rigidbody, and
 * turns it each tick to face that target. Initialize must run after injection, because it fills
 * the pool and sizes the removal buffer. Each ApplyLockOnEffectFromPlayer call first drops
 * reticles whose targets are no longer in the incoming map, then takes reticles from the pool for
 * new targets. Tick then re-aims every live reticle. _targetLockEffects and _targetLockRigidBodies
 * share their keys and are filled and emptied together.
 */
using System;
using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Ticker;
using UnityEngine;

namespace Simulation
{
    public class LockedOnEffectPresenter : IDependencyInjectable, ITickable
    {
        [Inject]
        internal GameObjectPool ObjectPool { get; set; }
        [Inject]
        internal ParentChildIndex IdResolver { get; set; }
        [Inject]
        internal ITargetRegistry PlayerIdSource { get; set; }
        [Inject]
        internal TargetRigidbodyRegistry BodyLocator { get; set; }

        /// <summary>
        /// Cached once so every pool call reuses the same delegate rather than converting the
        /// method group again.
        /// </summary>
        private readonly Func<GameObject> _createGarageAvatarFunc;
        private Dictionary<int, GameObject> _targetLockEffects;
        private Dictionary<int, Rigidbody> _targetLockRigidBodies;
        /// <summary>
        /// Holds the keys to drop, because keys can't be removed from _targetLockEffects while its
        /// Keys are being enumerated.
        /// </summary>
        private FasterList<int> _targetLockToRemoveTemp;
        private GameObject _reticleToUse;
        private int _maxNumberOfEffects;

        //Constants and Threshold Distances to make the reticle look like its magnetized to the side of the camera at extreme angles
        private float LOCK_ON_THRESHOLD = 0.9f;

        public LockedOnEffectPresenter()
        {
            _createGarageAvatarFunc = CreateTargetReticle;
        }

        /// <summary>
        /// Runs after injection and before any Apply or Tick call, both of which read these
        /// dictionaries.
        /// </summary>
        void IDependencyInjectable.OnDependenciesInjected()
        {
            _targetLockEffects = new Dictionary<int, GameObject>();
            _targetLockRigidBodies = new Dictionary<int, Rigidbody>();
        }

        /// <summary>
        /// Must follow injection, since preallocation uses ObjectPool; maxReticleCount is both the
        /// pool size and the removal buffer's capacity.
        /// </summary>
        internal void Initialize(GameObject reticle, int maxReticleCount)
        {
            _reticleToUse = reticle;
            _maxNumberOfEffects = maxReticleCount;
            _targetLockToRemoveTemp = new FasterList<int>(_maxNumberOfEffects);

            PreAllocateReticles();
        }

        /// <summary>
        /// Only the keys (target ids) are read, never the lock percents. Example: live reticles for
        /// {3,7} and input {7,9} remove 3, keep 7 and pull a reticle for 9.
        /// </summary>
        public void ApplyLockOnEffectFromPlayer(Dictionary<int, int> targeteeAndLockPercent)
        {
            PruneTargetLockEffects(targeteeAndLockPercent);
            // Adds nothing when, after pruning, every preallocated reticle is already in use.
            if (_targetLockEffects.Count == _maxNumberOfEffects)
                return;

            var keyEnumerator = targeteeAndLockPercent.Keys.GetEnumerator();
            while (keyEnumerator.MoveNext())
            {
                int targeteeKey = keyEnumerator.Current;
                if (!_targetLockEffects.ContainsKey(targeteeKey))
                {
                    if (_targetLockEffects.Count >= _maxNumberOfEffects)
                        break;

                    //Get Reticle from pool
                    _targetLockEffects[targeteeKey] = GetReticleFromPool(targeteeKey);
                }
            }
        }

        /// <summary>
        /// Factory handed to the pool for the reticle prefab, both at preallocation and on each
        /// Use.
        /// </summary>
        private GameObject CreateTargetReticle()
        {
            return ObjectPool.AddRecycleOnDisableForGameObject(_reticleToUse, true, true);
        }

        /// <summary>
        /// Re-aims only when at least one reticle is live.
        /// </summary>
        public void Tick(float deltaTimeSec)
        {
            if (_targetLockEffects.Count > 0)
                UpdateReticles();
        }

        private void PruneTargetLockEffects(Dictionary<int, int> targeteeAndLockPercent)
        {
            _targetLockToRemoveTemp.Clear();
            using (var keyEnumerator = _targetLockEffects.Keys.GetEnumerator())
            {
                while (keyEnumerator.MoveNext())
                {
                    int targeteeKey = keyEnumerator.Current;
                    if (targeteeAndLockPercent.ContainsKey(targeteeKey))
                        continue;

                    _targetLockToRemoveTemp.Add(targeteeKey);
                }
            }

            var targetRemoveTempEnumerator = _targetLockToRemoveTemp.GetEnumerator();
            while (targetRemoveTempEnumerator.MoveNext())
            {
                int targetRemoveKey = targetRemoveTempEnumerator.Current;
                var targetReticle = _targetLockEffects[targetRemoveKey];
                // Deactivated before it leaves both dictionaries, so no dropped reticle stays
                // visible.
                targetReticle.SetActive(false);

                _targetLockEffects.Remove(targetRemoveKey);
                _targetLockRigidBodies.Remove(targetRemoveKey);
            }
        }

        private void PreAllocateReticles()
        {
            ObjectPool.Preallocate(_reticleToUse.name, _maxNumberOfEffects, _createGarageAvatarFunc);
        }

        /// <summary>
        /// The reticle becomes a child of the local player's rigidbody at its centre of mass, so it
        /// travels with the machine. It is first aimed with world up. The target's rigidbody is
        /// cached for per-tick re-aiming. Both lookups map a player id to a component id through
        /// IdResolver before asking BodyLocator.
        /// </summary>
        private GameObject GetReticleFromPool(int targeteeId)
        {
            var targetReticle = ObjectPool.Use(_reticleToUse.name, _createGarageAvatarFunc);

            int playerComponentId = IdResolver.GetValue(TargetType.Player, PlayerIdSource.GetPlayerId());
            var rigidBodyComponent = BodyLocator.GetRigidbody(TargetType.Player, playerComponentId);
            targetReticle.transform.parent = rigidBodyComponent.transform;
            targetReticle.transform.localPosition = rigidBodyComponent.centerOfMass;

            int targeteeComponentId = IdResolver.GetValue(TargetType.Player, targeteeId);
            _targetLockRigidBodies[targeteeId] =
                BodyLocator.GetRigidbody(TargetType.Player, targeteeComponentId);

            Vector3 targetWorldCenterOfMass = _targetLockRigidBodies[targeteeId].worldCenterOfMass;
            targetReticle.transform.LookAt(targetWorldCenterOfMass, Vector3.up);

            targetReticle.SetActive(true);

            return targetReticle;
        }

        private void UpdateReticles()
        {
            var keyEnumerator = _targetLockEffects.GetEnumerator();
            while (keyEnumerator.MoveNext())
            {
                var targetReticle = _targetLockEffects[keyEnumerator.Current.Key];
                var targetWorldCenterOfMass = _targetLockRigidBodies[keyEnumerator.Current.Key].worldCenterOfMass;
                // Camera right serves as the up hint to keep the reticle rolled against the view.
                targetReticle.transform.LookAt(targetWorldCenterOfMass, Camera.main.transform.right);

                // When forward nearly matches camera right, that hint degenerates, so the reticle
                // is re-aimed with camera up. Example: |dot| 0.95 exceeds 0.9 (within about 26
                // degrees), so the second LookAt runs.
                var dotVector = Vector3.Dot(targetReticle.transform.forward, Camera.main.transform.right);
                var absoluteDotProduct = Mathf.Abs(dotVector);
                if (absoluteDotProduct > LOCK_ON_THRESHOLD)
                    targetReticle.transform.LookAt(targetWorldCenterOfMass, Camera.main.transform.up);
            }
        }
    }
}
