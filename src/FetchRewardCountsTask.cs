/*
 * Task that returns three bonus counts as a TripleCounter, caching them in GameCache. Execute
 * first serves the counts from GameCache.sceneData, then from the cached photonProperties
 * dictionary, and only when neither holds data lets the base class send a Photon operation built
 * by CreateRequest. ParseResponse turns the reply into a TripleCounter and fills both caches, so
 * later Execute calls are answered locally until ClearCache empties them. Every path that produces
 * a result marks the task done with progress 1 and calls the onComplete listeners with true.
 */
using System;
using System.Collections.Generic;

using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class FetchRewardCountsTask : QuitOnFailureRequest<TripleCounter>, IAnswerOnComplete<TripleCounter>, IFetchRewardCountsTask, IServiceRequest, IAbstractTask, ITask
{
    /// <summary>
    /// Listeners added through OnComplete or the onCompleted event; invoked with true from both
    /// cache branches of Execute and from ParseResponse.
    /// </summary>
    Action<bool>            onComplete;
    bool                    _done;
    float                   _progress;

    public FetchRewardCountsTask() : base("TelemetryRetrieveTopThreeBonusCommand", "TDS00015", 3) { }

    event Action<bool> onCompleted
    {
        add
        {
            onComplete += value;
        }
        remove
        {
            onComplete -= value;
        }
    }

    public bool isDone { get { return _done; }}

    private void SetIsDone(bool b) { _done = b; }

    public float progress { get { return _progress; } }

    private void SetProgress(float f) { _progress = f; }

    public IAbstractTask OnComplete(Action<bool> onComplete)
    {
        this.onComplete += onComplete;

        return this;
    }

    /// <summary>
    /// CreateRequest stamps this code on the outgoing request.
    /// </summary>
    protected override Byte GetOperationCode()
    {
        return 5;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request;

        request = new OperationRequest();

        // The request carries an empty parameter map, so only the operation code identifies it.
        request.Parameters = new Dictionary<Byte, System.Object>();

        request.OperationCode = GetOperationCode();

        return request;
    }

    public override void Execute()
    {
        // sceneData is created here so the checks below and the writes in ParseResponse have an
        // object to use.
        if (GameCache.sceneData == null)
        {
            GameCache.sceneData = new CooldownData();
        }

        TripleCounter aoResponse;

        // currentCount is nullable; once ParseResponse has set it, the counts come from here. The
        // casts rely on maxCount and cooldownIndex having been set together with it, as
        // ParseResponse does.
        if (GameCache.sceneData.currentCount != null)
        {
            aoResponse = new TripleCounter();
            aoResponse.First = (int)GameCache.sceneData.currentCount;
            aoResponse.Second = (int)GameCache.sceneData.maxCount;
            aoResponse.Third = (int)GameCache.sceneData.cooldownIndex;

            SetIsDone(true);
            SetProgress(1f);

            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(aoResponse);
            }

            if (onComplete != null)
            {
                onComplete(true);
            }
        }
        else if (GameCache.photonProperties != null && GameCache.photonProperties.ContainsKey("TLM_DownloadTopCompleteTournamentAllocBonus"))
        {
            // Reached when the counts are unset but photonProperties still holds an earlier reply;
            // each Hashtable value is an object, so Convert.ToInt32 turns bonus_a, bonus_b and
            // bonus_c into the three ints.
            aoResponse = new TripleCounter();
            aoResponse.First = System.Convert.ToInt32(GameCache.photonProperties["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_a"]);
            aoResponse.Second = System.Convert.ToInt32(GameCache.photonProperties["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_b"]);
            aoResponse.Third = System.Convert.ToInt32(GameCache.photonProperties["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_c"]);

            SetIsDone(true);
            SetProgress(1f);

            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(aoResponse);
            }

            if (onComplete != null)
            {
                onComplete(true);
            }
        }
        else
        {
            // Neither cache has data, so the base class performs the request; ParseResponse then
            // converts and caches the reply.
            base.Execute();
        }
    }

    /// <summary>
    /// Empties both caches so the next Execute goes past the local branches. It dereferences
    /// sceneData, so Execute must have run at least once before.
    /// </summary>
    public void ClearCache()
    {
        GameCache.photonProperties = null;
        GameCache.sceneData.currentCount = null;
        GameCache.sceneData.maxCount = null;
        GameCache.sceneData.cooldownIndex = null;
    }

    protected override TripleCounter ParseResponse(OperationResponse response)
    {
        // Parameter 1 of the reply is read as a string-keyed table of Hashtables; the same object
        // is then kept as photonProperties for the second branch of Execute.
        TripleCounter aoResponse = BuildBonusObjFrom((Dictionary<string, Hashtable>)response.Parameters[1]);

        GameCache.photonProperties = (Dictionary<string, Hashtable>)response.Parameters[1];

        // Storing the counts here lets the first branch of Execute answer later calls; sceneData
        // must already exist, which Execute ensures before the request is sent.
        GameCache.sceneData.currentCount = aoResponse.First;
        GameCache.sceneData.maxCount = aoResponse.Second;
        GameCache.sceneData.cooldownIndex = aoResponse.Third;

        SetIsDone(true);
        SetProgress(1f);

        if (onComplete != null)
        {
            onComplete(true);
        }

        return aoResponse;
    }

    TripleCounter BuildBonusObjFrom(Dictionary<string, Hashtable> aoResponse)
    {
        TripleCounter obj = new TripleCounter();

        // When the bonus key is missing, the counter is returned without its three fields being
        // assigned.
        if (aoResponse.ContainsKey("TLM_DownloadTopCompleteTournamentAllocBonus"))
        {
            obj.First = System.Convert.ToInt32(aoResponse["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_a"]);
            obj.Second = System.Convert.ToInt32(aoResponse["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_b"]);
            obj.Third = System.Convert.ToInt32(aoResponse["TLM_DownloadTopCompleteTournamentAllocBonus"]["bonus_c"]);
        }

        return obj;
    }
}
