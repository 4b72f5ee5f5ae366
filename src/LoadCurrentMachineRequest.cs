using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class LoadCurrentMachineRequest : QuitOnFailureRequest<MachineBuildData>, ILoadCurrentMachineRequest, IServiceRequest, IAnswerOnComplete<MachineBuildData>
{
    private const byte SlotIdParameter = 45;
    private const byte ModelParameter = 49;
    private const byte CostParameter = 51;
    private const byte SlotIndicesParameter = 52;
    private const byte MovementCategoriesParameter = 56;
    private const byte ControlTypeParameter = 59;

    public LoadCurrentMachineRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563526), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.LoadCurrentMachineRequest;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override MachineBuildData ParseResponse(OperationResponse response)
    {
        uint slotId = (uint)Convert.ToInt32(response.Parameters[SlotIdParameter]);
        int[] movementCategories = (int[])response.Parameters[MovementCategoriesParameter];
        int control = Convert.ToInt32(response.Parameters[ControlTypeParameter]);
        SlotRecord record;
        if (!GameCache.entriesByKey.TryGetValue(slotId, out record))
        {
            record = new SlotRecord();
            GameCache.entriesByKey[slotId] = record;
        }
        record.model = new MachineModel((byte[])response.Parameters[ModelParameter]);
        record.version = (uint)Convert.ToInt32(response.Parameters[CostParameter]);
        record.owner = new SlotIndexList((int[])response.Parameters[SlotIndicesParameter]);
        record.movements = new FasterList<MovementCategory>(movementCategories.Length);
        for (int i = 0; i < movementCategories.Length; i++)
        {
            record.movements.Add((MovementCategory)movementCategories[i]);
        }
        record.control = control == 0 || control == 1 ? (ControlType)control : ControlType.NotSet;
        MachineBuildData data = new MachineBuildData();
        data.Id = slotId;
        data.Model = new MachineModel(record.model);
        data.Cost = record.version;
        data.Slot = record.owner;
        data.Categories = record.movements;
        data.Control = record.control;
        return data;
    }
}
