/*
 * Fetches a long value with operation code 66 and caches it in GameCache.cachedTicks. Later calls
 * are answered from the cache unless a refresh is injected. Completion, whether from the response,
 * the cache or a failure, sets isDone and progress and raises the completed listeners with true.
 */
using Svelto.Tasks;
using UnityEngine;

internal sealed class LongValueRequest : QuitOnFailureRequest<long>, EarningsRequest
{
    event System.Action<bool> completed;
    bool forceRefresh;
    bool done;
    float progressValue;

    public LongValueRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518564672), 0) { }

    protected override byte GetOperationCode() => (byte)66;
    public bool isDone { get { return done; } }
    void SetDone(bool value) { done = value; }
    public float progress { get { return progressValue; } }
    void SetProgress(float value) { progressValue = value; }

    protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    {
        return new ExitGames.Client.Photon.OperationRequest { Parameters = new System.Collections.Generic.Dictionary<byte, object>(), OperationCode = GetOperationCode() };
    }

    protected override long ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        // Response parameter 74 is converted to long and stored before the listeners run, so they
        // can read the cache.
        long value = System.Convert.ToInt64(response.Parameters[(byte)74]);
        GameCache.cachedTicks = value;
        Complete();
        return GameCache.cachedTicks;
    }

    public void Inject(bool refresh) { forceRefresh = refresh; }

    public IAbstractTask OnComplete(System.Action<bool> callback)
    {
        completed += callback;
        return this;
    }

    public override void Execute()
    {
        // A cached value of 0 counts as missing, so a server answer of 0 is requested again on
        // each call.
        if (forceRefresh || GameCache.cachedTicks == 0L)
            base.Execute();
        else
        {
            Complete();
            if (GetAnswer() != null && GetAnswer().succeed != null)
                GetAnswer().succeed(GameCache.cachedTicks);
        }
    }

    /// <summary>
    /// Completing first lets the OnComplete listeners run before the base failure handling.
    /// </summary>
    protected override void OnRequestFailed(System.Exception exception) { Complete(); base.OnRequestFailed(exception); }

    void Complete()
    {
        SetDone(true);
        SetProgress(1f);
        if (completed != null)
            completed(true);
    }
}
