using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class SetSelectedRobotRequest : QuitOnFailureRequest<st>, ISetSelectedRobotRequest, IServiceRequest<st>, IServiceRequest, IAnswerOnComplete<st>
{
    private const byte SlotIdParameter = 45;

    private st _slot;

    public SetSelectedRobotRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    public void Inject(st slot)
    {
        _slot = slot;
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.SetSelectedRobotRequest;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>
            {
                { SlotIdParameter, (int)_slot.slotId }
            },
            OperationCode = GetOperationCode()
        };
    }

    protected override st ParseResponse(OperationResponse response)
    {
        return new st(Convert.ToUInt32(response.Parameters[SlotIdParameter]));
    }
}
