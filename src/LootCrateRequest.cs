/*
 * Fetches the list of loot crates in one of two ways. If GameCache already holds crates and the
 * fallback flag is unset, it answers at once with a copy of the cache; otherwise it sends a server
 * operation and deserializes the byte reply. A server reply is sorted by crate type and written
 * back to GameCache, so later requests take the cached path. Every completion path calls
 * FinishOperation, which marks the task done, sets progress to 1 and invokes the OnDone callbacks
 * with true.
 */
using ExitGames.Client.Photon;
using Loot;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
/// <summary>
/// Requests the loot crates from the server, or hands back the cached crates when they are already known.
/// </summary>
sealed class LootCrateRequest : QuitOnFailureRequest<List<LootCrate>>, IAnswerOnComplete<List<LootCrate>>, IServiceRequest<LootCrateRequestData>, CrateListRequest, IServiceRequest, IAbstractTask, ITask
{
    bool skip = false;
    Action<bool> OnDone;
    /// <summary>
    /// Synchronized locks on this instance, so concurrent adds and removes of the callback do not
    /// lose each other's changes.
    /// </summary>
    [MethodImpl(MethodImplOptions.Synchronized)]
    void AddOnDone(Action<bool> value)
    {
        OnDone += value;
    }

    [MethodImpl(MethodImplOptions.Synchronized)]
    void RemoveOnDone(Action<bool> value)
    {
        OnDone -= value;
    }

    bool _isDone;
    public bool isDone
    {
        get { return _isDone; }
    }

    void SetIsDone(bool value)
    {
        _isDone = value;
    }

    float _progress;
    public float progress
    {
        get { return _progress; }
    }

    void SetProgress(float value)
    {
        _progress = value;
    }

    /// <summary>
    /// The task starts out not done and with zero progress.
    /// </summary>
    public LootCrateRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565872), 0) { SetIsDone(false); SetProgress(0); }

    public IAbstractTask OnComplete(Action<bool> onDone)
    {
        OnDone += onDone;
        return this;
    }

    void FinishOperation()
    {
        SetIsDone(true);
        SetProgress(1);
        OnDone?.Invoke(true);
    }

    protected override byte GetOperationCode()
    {
        return 78;
    }

    public void Inject(LootCrateRequestData dependency)
    {
    }

    public void EnableFallback()
    {
        // Forces Execute to go to the server even when crates are cached.
        skip = true;
    }

    public override void Execute()
    {
        if (skip || GameCache.lootCrates == null)
        {
            base.Execute();
        }
        else
        {
            Utility.Console.Log(StringResolver.ResolveString(1518566557));
            // The answer gets a new list, so changes made to it do not alter GameCache.lootCrates.
            List<LootCrate> cachedLoot = new List<LootCrate>();
            foreach (var crate in GameCache.lootCrates)
            {
                cachedLoot.Add(crate);
            }
            // Completion is signalled before the answer succeeds.
            FinishOperation();
            GetAnswer().succeed(cachedLoot);
        }
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest operationRequest = new OperationRequest()
        {
            OperationCode = GetOperationCode()
        };

        Utility.Console.Log(StringResolver.ResolveString(1518566511));
        // Sends an empty description array and turns reference resolution on.
        operationRequest.Parameters = new Dictionary<byte, object> {
                    { (byte)ParameterCode.AvailableCrateDescriptions, new string[0] },
                    { (byte)ParameterCode.EnableResolveReferences, true }
                };
        return operationRequest;
    }

    protected override List<LootCrate> ParseResponse(OperationResponse response)
    {
        List<LootCrate> createdLoot = new List<LootCrate>();
        byte[] bytedLoot = (byte[])response.Parameters[(byte)ParameterCode.AvailableCrateDescriptions];
        createdLoot = LootDataSerializer.Deserialize(bytedLoot);

        // List.Sort is not stable, so crates that share a crateType may come back in any relative
        // order.
        createdLoot.Sort((a, b) => a.crateType.CompareTo(b.crateType));
        // The cache is replaced with a fresh copy rather than the returned list, so callers who
        // edit the result leave the cache unchanged.
        GameCache.lootCrates = new List<Loot.LootCrate>();
        foreach (var a in createdLoot)
        {
            GameCache.lootCrates.Add(a);
        }
        FinishOperation();
        return createdLoot;
    }

    protected override void OnRequestFailed(Exception e)
    {
        // A failed request still finishes the task and reports true to OnDone, and this happens
        // before the base failure handling runs.
        FinishOperation();
        base.OnRequestFailed(e);
    }
}
