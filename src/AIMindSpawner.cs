/*
 * Keeps the registry of active AI minds and patrol paths for single-player, builds new minds on
 * game objects, and despawns minds whose targets the local player destroys. Destruction events
 * arrive through takeAICommand, which queues the matching mind in _removeList and starts
 * _taskRoutine. The routine waits one step, then despawns each queued mind: it drops the mind's
 * items, unregisters it and releases its index slot. Spawning and registering are separate calls,
 * so a mind counts as active only after RegisterMind. PickRandomPathNode uses both lists to choose
 * a node on a path that no active mind is heading to.
 */
using UnityEngine;
using Simulation.SinglePlayer;
using System.Collections.Generic;
using System.Collections;
using Svelto.Tasks;
using Svelto.Context;
using Svelto.Factories;
using Svelto.IoC;

sealed class AIMindSpawner : IDependencyInjectable, IWaitForFrameworkDestruction
{
    List<AIMind> _allAI = new List<AIMind>(); //all are in here, contains AIMinds that are active now
    List<PathController> _allPaths = new List<PathController>(); //all ai paths (so all patrolable are in here)

    /// <summary>
    /// Minds waiting to be despawned; takeAICommand fills it and only taskRoutine empties it, after
    /// processing every entry.
    /// </summary>
    Svelto.DataStructures.FasterList<AIMind> _removeList = new Svelto.DataStructures.FasterList<AIMind>(5);

    /// <summary>
    /// Allocated once in OnDependenciesInjected with taskRoutine as its enumerator provider, and
    /// started again for each queued despawn.
    /// </summary>
    ITaskRoutine _taskRoutine;

    [Inject]
    public IMonoBehaviourFactory MonoBehaviourFactory { private get; set; }

    [Inject]
    public CommandBuilder ContainerResolver { private get; set; }

    [Inject]
    public ParentChildIndex TeamLookup { private get; set; }

    [Inject]
    public LobbyController AiIndexRegistry { private get; set; }

    [Inject]
    public ITargetRegistry TargetRegistry { private get; set; }

    [Inject]
    public CubeDamageEvents AiEventBus { private get; set; }
    
    /// <summary>
    /// Runs after the injected properties are set, so AiEventBus can be used here; the listener
    /// stays subscribed until OnFrameworkDestroyed removes the same method.
    /// </summary>
    public void OnDependenciesInjected ()
    {
        AiEventBus.AddTargetDestroyedListener(takeAICommand);
        
        _taskRoutine = TaskRunner.Instance.
                AllocateNewTask().
                SetEnumeratorProvider(taskRoutine);
    }

    public void OnFrameworkDestroyed()
    {
        AiEventBus.RemoveTargetDestroyedListener(takeAICommand);
    }

    /// <summary>
    /// Acts on a destroyed target only when playerId belongs to the local player; an unknown AI
    /// index is ignored because getMindFromShipId returns null.
    /// </summary>
    private void takeAICommand(int aiIndex, int playerId)
    {
        if (TargetRegistry.IsLocalPlayer(TargetType.Player, playerId))
        {
            AIMind mind = getMindFromShipId(aiIndex);
            if (mind != null)
            {
                _removeList.Add(mind);
                _taskRoutine.Start(true);
            }
        }
    }

    IEnumerator taskRoutine()
    {
        // Waiting one step moves the despawn out of the listener call, and lets several
        // destructions reported before then be handled in one pass.
        yield return null;

        for (int k = 0; k < _removeList.Count; k++)
            DespawnMind(_removeList[k]);

        _removeList.Clear();
    }

    public int GetActiveMindCount()
    {
        return _allAI.Count;
    }

    public AIMind SpawnMind(GameObject mindGO, Svelto.DataStructures.FasterList<Transform> pathSet, AiSettings averagePlayerValues, float lifeTime, float respawnAfterStuck, float respawnDistance)
    {
        // Unpacks the settings object into the private overload; its driveSettings end up in the
        // mind's shootingInfo field.
        return SpawnMind(mindGO, pathSet, averagePlayerValues.maxDriveSpeed, averagePlayerValues.maxTurningRate, averagePlayerValues.isLargeMachine, averagePlayerValues.driveSettings, lifeTime, respawnAfterStuck, respawnDistance);
    }

    //adds AIMind to mindGO, pre-set the AIMind and add a RemoveAIAfterDelay to it
    AIMind SpawnMind(GameObject mindGO, Svelto.DataStructures.FasterList<Transform> pathSet, float maxSpeed, float maxturningSpeed, bool largeMachine, DriveSettings shootingInfo, float lifeTime, float respawnAfterStuck, float respawnDistance)
    {
        //add the AIMind
        AIMind AI = MonoBehaviourFactory.Build<AIMind>(() => mindGO.AddComponent<AIMind>());
        // Initialise receives the path set before any tuning field is written.
        AI.Initialise(pathSet);
        AI.maxSpeed = (maxSpeed);
        AI.maxTurningSpeed = (maxturningSpeed);
        AI.largeMachine = (largeMachine);
        AI.totalLifeTime = (lifeTime);
        AI.respawnAfterStuck = (respawnAfterStuck);
        AI.respawnDistance = (respawnDistance);
        AI.shootingInfo = shootingInfo;

        //add delay component
        RemoveAIAfterDelay delay = MonoBehaviourFactory.Build<RemoveAIAfterDelay>(() => mindGO.AddComponent<RemoveAIAfterDelay>());

        delay.totalLifeTime = lifeTime;
        delay.respawnAfterStuck = respawnAfterStuck;
        delay.respawnDistance = respawnDistance;
        delay.mind = AI;

        return AI;
    }

    /// <summary>
    /// Items are dropped for the mind's index first. The mind then leaves the active list,
    /// releasing its target only if it was listed. Last, its index slot is returned to the
    /// registry.
    /// </summary>
    public void DespawnMind(AIMind mind)
    {
        DropPlayerItemsCommand dropItemsCommand = ContainerResolver.Build<DropPlayerItemsCommand>();
        dropItemsCommand.Inject(mind.aiIndex);
        dropItemsCommand.Execute();

        UnregisterMind(mind);
        AiIndexRegistry.ReleaseSlot(mind.aiIndex);
    }

    public void RegisterMind(AIMind mind)
    {
        _allAI.Add(mind);
    }

    public void UnregisterMind(AIMind mind)
    {
        // The Contains check makes a second unregister of the same mind a no-op, so the
        // release-target command runs at most once per registration.
        if (_allAI.Contains(mind))
        {
            _allAI.Remove(mind);
            ReleaseTargetCommand releaseTargetCommand = ContainerResolver.Build<ReleaseTargetCommand>();
            releaseTargetCommand.Inject(mind.aiIndex).Execute();
        }
    }

    public bool HasMindWithIndex(int AIID)
    {
        for (int i = 0; i < _allAI.Count; i++)
        {
            AIMind AI = _allAI[i];
            if (AI.aiIndex == AIID)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Linear search that returns the first registered mind with that index, or null.
    /// </summary>
    AIMind getMindFromShipId(int AIId)
    {
        foreach (AIMind mind in _allAI)
        {
            if (mind.aiIndex == AIId)
                return mind;
        }
        return null;
    }

    public void RegisterPathController(PathController path)
    {
        _allPaths.Add(path);
    }

    /// <summary>
    /// Builds a candidate list from all registered paths and drops every path that holds an active
    /// mind's next node. It then drops paths whose size does not match determineIfLargepath and
    /// picks a random node from a random remaining path. Example: with paths A, B, C and D, one
    /// mind heading to B and D large while a small path is asked for, A and C remain and
    /// Random.Range(0, 2) yields 0 or 1. Returns null when nothing is left; each picked path must
    /// have at least one node.
    /// </summary>
    public PathNode PickRandomPathNode(bool determineIfLargepath)
    {
        //copy all 
        List<PathController> paths = new List<PathController>();
        paths.AddRange(_allPaths);

        //loop trough all active AIs and remove their path from the pathoption -> one of the result is a next place for the AI
        for (int i = 0; i < _allAI.Count; i++)
        {
            AIMind AI = _allAI[i];
            if (AI != null && AI.nextPathNode != null)
            {
                PathController conroller = AI.nextPathNode.Controller;
                if (conroller != null && paths.Contains(conroller))
                {
                    //can't go here!
                    paths.Remove(conroller);
                }
            }
        }

        //loop trough all paths, remove all paths that have the wrong type
        for (int i = 0; i < _allPaths.Count; i++)
        {
            PathController path = _allPaths[i];
            if (determineIfLargepath != path.IsLargePath)
            {
                if (paths.Contains(path))
                {
                    //we dont want this one
                    paths.Remove(path);
                }
            }
        }


        //check if there is atleast one
        if (paths.Count > 0)
        {
            PathController sp = paths[Random.Range(0, paths.Count)];
            int nodeIndex = Random.Range(0, sp.nodes.Length);
            return sp.nodes[nodeIndex];
        }

        //no route available
        return null;
    }

    public static bool HasMindInHierarchy(Transform t)
    {
        Transform p = FindMindInParents(t);
        return (p != null);
    }

    /// <summary>
    /// Walks from t up through its parents, checking t itself first. Returns the first transform
    /// that carries an AIMind, or null after passing the root.
    /// </summary>
    public static Transform FindMindInParents(Transform t)
    {
        while (t != null)
        {
            AIMind AI = t.GetComponent<AIMind>();
            if (AI != null)
                return t;

            t = t.parent;
        }

        return null;
    }

}
