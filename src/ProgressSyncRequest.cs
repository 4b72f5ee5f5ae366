/*
 * Fetches a recoil force value, answering from GameCache when it can. Execute first uses
 * selectedScale, then a value read from the cached property table, and only if neither is present
 * sends the request through base.Execute. ParseResponse stores the response's property table and
 * the parsed value in GameCache, so later requests skip the server until ClearCache resets both.
 * Each successful path sets done, sets progress to 1 and invokes the OnComplete callbacks with
 * true.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class ProgressSyncRequest : QuitOnFailureRequest<RecoilData>, IAnswerOnComplete<RecoilData>, IProgress, IServiceRequest, IAbstractTask, ITask
{
    private bool done;
    private float currentProgress;

    /// <summary>
    /// Callbacks added through OnComplete accumulate, and each completion invokes all of them.
    /// </summary>
    private event Action<bool> onComplete;

    public ProgressSyncRequest()
      : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518566594), RCode.RemoteGameServerLagAnswer)
    {
    }

    public bool isDone
    {
        get
        {
            return this.done;
        }
    }

    private void SetDone(bool value)
    {
        this.done = value;
    }

    public float progress
    {
        get
        {
            return this.currentProgress;
        }
    }

    private void SetProgress(float value)
    {
        this.currentProgress = value;
    }

    /// <summary>
    /// Returns this so calls can be chained. Adding the same callback twice makes it run twice.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> callback)
    {
        this.onComplete += callback;
        return this;
    }

    /// <summary>
    /// CreateRequest uses this code and sends an empty parameter dictionary.
    /// </summary>
    protected override byte GetOperationCode()
    {
        return 5;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest()
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = this.GetOperationCode()
        };
    }

    public override void Execute()
    {
        // selectedScale takes priority over photonProperties. Both cached paths answer within this
        // call and never reach base.Execute.
        if (GameCache.selectedScale.HasValue)
        {
            RecoilData cached = new RecoilData();
            cached.RecoilForce = GameCache.selectedScale.Value;
            this.SetDone(true);
            this.SetProgress(1f);
            // Both the answer and its succeed delegate are checked, because either may be null.
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
                this.GetAnswer().succeed(cached);
            if (this.onComplete != null)
                this.onComplete.Invoke(true);
        }
        else if (GameCache.photonProperties != null && GameCache.photonProperties.ContainsKey(StringResolver.ResolveString(1518566586)))
        {
            RecoilData stored = new RecoilData();
            // The value is converted through double, so any convertible numeric stored in the
            // table is accepted before it is narrowed to float.
            stored.RecoilForce = (float)Convert.ToDouble(GameCache.photonProperties[StringResolver.ResolveString(1518566586)][StringResolver.ResolveString(1518566569)]);
            this.SetDone(true);
            this.SetProgress(1f);
            if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
                this.GetAnswer().succeed(stored);
            if (this.onComplete != null)
                this.onComplete.Invoke(true);
        }
        else
            base.Execute();
    }

    /// <summary>
    /// With both caches cleared, the next Execute goes to the server.
    /// </summary>
    public void ClearCache()
    {
        GameCache.photonProperties = null;
        GameCache.selectedScale = new float?();
    }

    /// <summary>
    /// Parameter 1 must be a Dictionary&lt;string, Hashtable&gt;; any other type throws
    /// InvalidCastException. If the outer key is missing, ReadRecoil leaves RecoilForce as a new
    /// RecoilData has it. That value is still cached in selectedScale, and later Execute calls
    /// reuse it.
    /// </summary>
    protected override RecoilData ParseResponse(OperationResponse response)
    {
        RecoilData parsed = this.ReadRecoil((Dictionary<string, Hashtable>)response.Parameters[1]);
        GameCache.photonProperties = (Dictionary<string, Hashtable>)response.Parameters[1];
        GameCache.selectedScale = new float?(parsed.RecoilForce);
        RecoilData result = new RecoilData();
        result.RecoilForce = GameCache.selectedScale.Value;
        this.SetDone(true);
        this.SetProgress(1f);
        if (this.onComplete != null)
            this.onComplete.Invoke(true);
        return result;
    }

    private RecoilData ReadRecoil(Dictionary<string, Hashtable> properties)
    {
        RecoilData result = new RecoilData();
        if (properties.ContainsKey(StringResolver.ResolveString(1518566586)))
            result.RecoilForce = (float)Convert.ToDouble(properties[StringResolver.ResolveString(1518566586)][StringResolver.ResolveString(1518566569)]);
        return result;
    }
}
