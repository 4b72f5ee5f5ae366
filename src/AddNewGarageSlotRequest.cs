using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class AddNewGarageSlotRequest : QuitOnFailureRequest<UnlockRecord>, GarageSlotRequest, IServiceRequest, IAnswerOnComplete<UnlockRecord>
{
    private const byte SlotIdParameter = 46;
    private const byte NameParameter = 47;
    private const byte UniqueIdParameter = 48;

    public AddNewGarageSlotRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.AddNewGarageSlotRequest;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override UnlockRecord ParseResponse(OperationResponse response)
    {
        UnlockRecord record = new UnlockRecord();
        record.UnitId = Convert.ToUInt32(response.Parameters[SlotIdParameter]);
        record.Label = (string)response.Parameters[NameParameter];
        record.Slot = new UniqueSlotIdentifier((string)response.Parameters[UniqueIdParameter]);
        return record;
    }
}
