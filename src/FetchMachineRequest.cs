/*
 * Returns a player's machine build data, taking it from GameCache when a model is already stored
 * and otherwise sending a network request whose response fills that cache. Inject must run before
 * Execute, because it sets the id that both the cache lookup and the request use. On the network
 * path ParseResponse writes every field into the cache entry and then builds the answer from it,
 * so both paths produce their answer through GetAnswerObject.
 */
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;
using Svelto.Tasks;
using System;
using System.Collections.Generic;

// Fetches the full machine data of a player, from the cache when it is already known.
internal sealed class FetchMachineRequest : QuitOnFailureRequest<MachineBuildData>, IAnswerOnComplete<MachineBuildData>, IServiceRequest<AchievementQuery>, AchievementRequest, IServiceRequest, IAbstractTask, ITask
{
    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public FetchMachineRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563526), 3)
    {
    }

    public void Inject(AchievementQuery sync)
    {
        m_OpponentID = sync.queriedMachineId;
    }

    protected override byte GetOperationCode()
    {
        return 43;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();

        request.Parameters = new Dictionary<byte, object>();

        // Pass the player to get machine data for.
        request.Parameters[45] = (int)m_OpponentID;

        request.OperationCode = GetOperationCode();

        return request;
    }

    public override void Execute()
    {
        // An entry without a model counts as a miss, so a record that was created but never filled
        // still triggers a fetch.
        if (!GameCache.entriesByKey.ContainsKey(m_OpponentID) || GameCache.entriesByKey[m_OpponentID].model == null)
        {
            base.Execute();
        }
        else
        {
            // The cache path calls the success callback and the completion handlers directly,
            // without going through the base request.
            AnswerFromCache(GetAnswer());
            Complete();
        }
    }

    private void AnswerFromCache(IServiceAnswer<MachineBuildData> answer)
    {
        if (answer != null && answer.succeed != null)
        {
            MachineBuildData responseData = GetAnswerObject();
            answer.succeed(responseData);
        }
    }

    protected override MachineBuildData ParseResponse(OperationResponse response)
    {
        // The id was sent as an int, so casting back to uint restores ids above int.MaxValue:
        // 4294967295 travels as -1 and returns as 4294967295.
        uint opponentID = (uint)Convert.ToInt32(response.Parameters[45]);
        byte[] data = (byte[])response.Parameters[49];
        int opponentTotalBP = Convert.ToInt32(response.Parameters[51]);
        int[] slotIndicesRaw = (int[])response.Parameters[52];
        int[] movementCategoriesRaw = (int[])response.Parameters[56];
        int factionHeldRaw = Convert.ToInt32(response.Parameters[59]);
        ControlType controlType = ControlType.NotSet;
        // Only the raw values 0 and 1 map to a ControlType, and anything else stays NotSet.
        if (factionHeldRaw == 0 || factionHeldRaw ==1)
        {
            controlType = (ControlType)factionHeldRaw;
        }
        
        MachineModel model = new MachineModel(data);

        // Store the opponent model
        if(!GameCache.entriesByKey.ContainsKey(opponentID))
        {
            GameCache.entriesByKey.Add(opponentID, new SlotRecord());
        }
        GameCache.entriesByKey[opponentID].model = model;
        GameCache.entriesByKey[opponentID].version = (uint)opponentTotalBP;
        GameCache.entriesByKey[opponentID].owner = new SlotIndexList(slotIndicesRaw);
        // The list takes the incoming length as its capacity and is filled in order below.
        GameCache.entriesByKey[opponentID].movements = new FasterList<MovementCategory>(movementCategoriesRaw.Length);

        for (int i = 0; i < movementCategoriesRaw.Length; i++)
        {
            int rawMovementCategory = movementCategoriesRaw[i];
            GameCache.entriesByKey[opponentID].movements.Add((MovementCategory)rawMovementCategory);
        }

        GameCache.entriesByKey[opponentID].control = controlType;

        return GetAnswerObject();
    }

    private MachineBuildData GetAnswerObject()
    {
        MachineBuildData responseData = new MachineBuildData();
        responseData.Id = m_OpponentID;
        // A new MachineModel is built from the cached one, while Slot and Categories hand out the
        // cached objects themselves.
        responseData.Model = new MachineModel(GameCache.entriesByKey[m_OpponentID].model);
        responseData.Cost = GameCache.entriesByKey[m_OpponentID].version;
        responseData.Slot = GameCache.entriesByKey[m_OpponentID].owner;
        responseData.Categories = GameCache.entriesByKey[m_OpponentID].movements;
        responseData.Control = GameCache.entriesByKey[m_OpponentID].control;

        return responseData;
    }

    /// <summary>
    /// Reached only on the cache path, it marks the task finished and reports success to every
    /// OnComplete handler.
    /// </summary>
    private void Complete()
    {
        isDone = true;
        progress = 1f;
        if (m_OnComplete != null)
        {
            m_OnComplete(true);
        }
    }

    /// <summary>
    /// Handlers accumulate, and returning this lets calls be chained.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> action)
    {
        m_OnComplete += action;
        return this;
    }

    private uint m_OpponentID;
    private Action<bool> m_OnComplete;
}
