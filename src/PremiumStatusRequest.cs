/*
 * Sends operation code 70 with no parameters and parses the response into a LevelUpData2. It marks
 * itself done and notifies OnComplete subscribers on both success and failure.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class PremiumStatusRequest : QuitOnFailureRequest<LevelUpData2>, IAnswerOnComplete<LevelUpData2>, LevelUpRequest, IServiceRequest, IAbstractTask, ITask
{
    private Action<bool> _onComplete;

    public bool isDone { get; private set; }

    public float progress { get; private set; }

    public PremiumStatusRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565284), 0) { }

    protected override byte GetOperationCode()
    {
        return 70;
    }

    /// <summary>
    /// Callbacks add up, so every registered one runs; returning this allows chaining.
    /// </summary>
    public IAbstractTask OnComplete(Action<bool> a)
    {
        _onComplete += a; return this;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new System.Collections.Generic.Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    /// <summary>
    /// Parameter 80 is always read. Parameters 81 to 83 are read only when it is true, otherwise
    /// they keep their defaults. A missing key throws KeyNotFoundException.
    /// </summary>
    protected override LevelUpData2 ParseResponse(OperationResponse a)
    {
        isDone = true;
        progress = 1f;
        var ret = new LevelUpData2();
        ret.IsConnected = Convert.ToBoolean(a.Parameters[80]);
        if (ret.IsConnected)
        {
            ret.Ping = Convert.ToUInt32(a.Parameters[81]);
            ret.Retries = Convert.ToUInt32(a.Parameters[82]);
            ret.Timeout = Convert.ToUInt32(a.Parameters[83]);
        }

        if (_onComplete != null) _onComplete(true);
        return ret;
    }

    protected override void OnRequestFailed(Exception a)
    {
        isDone = true;
        progress = 1f;
        // Subscribers get true here too, before the base class handles the failure.
        if (_onComplete != null) _onComplete(true);
        base.OnRequestFailed(a);
    }
}
