/*
 * Collects damage, destroy and pending hits for each target and hands them to that target's
 * ChunkMeshUpdater one frame later, so hits queued in the same frame share one texture update.
 * Batches sit in a two-level dictionary, keyed first by target type and then by target id. Each
 * batch is created on first use and reused afterwards. Each queue call appends to a batch's lists
 * and restarts its task, which yields once, then flushes and clears the lists. A player-removed
 * event drops that player's batch from the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Svelto.Context;
using Svelto.DataStructures;
using Svelto.IoC;
using Svelto.Tasks;

using UnityEngine;

sealed class DamageTextureCoordinator : IDependencyInjectable, IWaitForFrameworkDestruction
{
    /// <summary>
    /// Maps target type to target id to batch. The outer dictionary compares its keys with
    /// TargetTypeComparer.
    /// </summary>
    private Dictionary<TargetType, Dictionary<Int32, DamageBatch>> batches;
    private CubeEventsRegistry eventRegistry;
    private ParentChildIndex entityLocator;

    public DamageTextureCoordinator()
    {
        batches = new Dictionary<TargetType, Dictionary<Int32, DamageBatch>>(new TargetTypeComparer());
    }

    /// <summary>
    /// The listener is registered here because EventRegistry is only set by injection.
    /// OnFrameworkDestroyed removes the same method.
    /// </summary>
    void IDependencyInjectable.OnDependenciesInjected()
    {
        this.EventRegistry.AddPlayerRemovedListener(this.RemovePlayerBatch);
    }

    void IWaitForFrameworkDestruction.OnFrameworkDestroyed()
    {
        this.EventRegistry.RemovePlayerRemovedListener(this.RemovePlayerBatch);
    }

    [Inject]
    internal CubeEventsRegistry EventRegistry
    {
        private get
        {
            return this.eventRegistry;
        }
        set
        {
            this.eventRegistry = value;
        }
    }

    [Inject]
    internal ParentChildIndex EntityLocator
    {
        private get
        {
            return this.entityLocator;
        }
        set
        {
            this.entityLocator = value;
        }
    }

    private void RemovePlayerBatch(ItemRecord item)
    {
        Dictionary<Int32, DamageBatch> dictionary;
        // The inner key is the value EntityLocator maps from the item id. The batch is found only
        // if that value equals the target id used when it was queued; otherwise Remove returns
        // false and nothing changes.
        if (this.batches.TryGetValue(TargetType.Player, out dictionary))
        {
            Int32 key = this.EntityLocator.GetValue(TargetType.Player, item.Id);
            dictionary.Remove(key);
        }
    }

    public void QueueDamageUpdate(ref tx data)
    {
        DamageBatch batch = this.GetOrCreateBatch(data.damagedTargetType, data.damagedTargetId, data.damagedRigidbody.gameObject);

        batch.destroyHits.AddRange(data.destroyedItemHits);
        batch.damageHits.AddRange(data.damagedItemHits);

        RestartBatch(data.damagedRigidbody, batch);
    }

    public void QueueTargetUpdate(Rigidbody rigidbody, FasterList<InventoryItem> pending, FasterList<InventoryItem> damaged, Int32 targetId, TargetType targetType)
    {
        var targetData = this.GetOrCreateBatch(targetType, targetId, rigidbody.gameObject);

        targetData.pendingHits.AddRange(pending);
        targetData.damageHits.AddRange(damaged);

        RestartBatch(rigidbody, targetData);
    }

    /// <summary>
    /// The batch's routine is stopped before it is started again, so the one-frame wait is
    /// scheduled again from this call.
    /// </summary>
    private void RestartBatch(Rigidbody rigidbody, DamageBatch batch)
    {
        batch.updateTask.Stop();
        batch.StartTask();
    }

    private DamageBatch GetOrCreateBatch(TargetType targetType, Int32 targetId, GameObject target)
    {
        Dictionary<int, DamageBatch> targetBatches;
        DamageBatch batch;

        // The inner dictionary for a target type is created the first time that type is queued.
        if (!this.batches.TryGetValue(targetType, out targetBatches))
        {
            Dictionary<int, DamageBatch> newBatches = new Dictionary<int, DamageBatch>();
            this.batches[targetType] = newBatches;
            targetBatches = newBatches;
        }
        if (!this.batches[targetType].TryGetValue(targetId, out batch))
        {
            // A new batch looks up ChunkMeshUpdater on the target only here. A component added to
            // the object later is never picked up by this batch.
            DamageBatch newBatch = new DamageBatch(new Func<DamageBatch, IEnumerator>(FlushBatchAfterFrame), target);

            targetBatches[targetId] = newBatch;
            batch = newBatch;
        }
        return batch;
    }

    /// <summary>
    /// Yielding null once delays the flush by one frame of the task runner.
    /// </summary>
    private IEnumerator FlushBatchAfterFrame(DamageBatch batch)
    {
        yield return null;

        this.FlushBatch(batch);
    }

    /// <summary>
    /// Pending hits feed both updates. For example, damage 2, destroy 0, pending 1 calls both
    /// UpdateDamageTexture and UpdateDestroyTexture, while damage 0, destroy 3, pending 0 calls
    /// only UpdateDestroyTexture. With no mesh updater, neither call is made.
    /// </summary>
    private void FlushBatch(DamageBatch batch)
    {
        FasterList<InventoryItem> destroyHits = batch.destroyHits;
        FasterList<InventoryItem> damageHits = batch.damageHits;
        FasterList<InventoryItem> pendingHits = batch.pendingHits;
        ChunkMeshUpdater meshUpdater = batch.meshUpdater;

        if (damageHits.Count > 0 || pendingHits.Count > 0)
            if (meshUpdater != null)
                meshUpdater.UpdateDamageTexture(damageHits, pendingHits);
        if (destroyHits.Count > 0 || pendingHits.Count > 0)
            if (meshUpdater != null)
                meshUpdater.UpdateDestroyTexture(destroyHits, pendingHits);

        // The lists are cleared even when no update ran, so the hits are discarded. The batch
        // itself stays in the dictionary for reuse.
        destroyHits.Clear();
        pendingHits.Clear();
        damageHits.Clear();
    }

    /// <summary>
    /// Holds the state for one target: three hit lists, the mesh updater cached at construction,
    /// and a task whose enumerator provider passes this batch to the factory.
    /// </summary>
    private sealed class DamageBatch
    {
        public DamageBatch(Func<DamageBatch, IEnumerator> enumeratorFactory, GameObject owner)
        {
            destroyHits = new FasterList<InventoryItem>();
            damageHits = new FasterList<InventoryItem>();
            pendingHits = new FasterList<InventoryItem>();
            meshUpdater = owner.GetComponent<ChunkMeshUpdater>();

            // One task is allocated per batch, and every restart reuses it.
            this.updateTask = TaskRunner.Instance.AllocateNewTask();
            this.updateTask.SetEnumeratorProvider(() => enumeratorFactory(this));
        }

        internal void StartTask()
        {
            updateTask.Start(true);
        }

        public ITaskRoutine updateTask;

        public ChunkMeshUpdater meshUpdater;

        public FasterList<InventoryItem> destroyHits;
        public FasterList<InventoryItem> pendingHits;

        public FasterList<InventoryItem> damageHits;
    }
}
