/*
 * Photon request that sends the injected aim state's target id and has-target flag as operation
 * 111. When the response is processed, it stores that state in GameCache.aimState.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class RobotSelectOperation : PhotonRequestBase, IServiceRequest<AimState>, IRobotSelectionRequest, IAnswerOnComplete, IServiceRequest
{
    AimState _state;

    public RobotSelectOperation() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518562316), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 111;
    }

    protected override OperationRequest CreateRequest()
    {
        Dictionary<byte, object> parameters = new Dictionary<byte, object>();
        // Key 129 carries the target id and key 130 carries the has-target flag.
        parameters.Add(129, _state.TargetId);
        parameters.Add(130, _state.HasTarget);

        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = parameters };
    }

    public void Inject(AimState state)
    {
        _state = state;
    }

    protected override void ProcessResponse(OperationResponse response)
    {
        // The state is cached before the base class handles the response, whatever that response
        // contains.
        GameCache.aimState = _state;
        base.ProcessResponse(response);
    }
}
