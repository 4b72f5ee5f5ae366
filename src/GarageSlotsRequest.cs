using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class GarageSlotsRequest : QuitOnFailureRequest<GarageSnapshot>, IGarageSlotsRequest, IServiceRequest, IAnswerOnComplete<GarageSnapshot>
{
    private const byte CurrentSlotParameter = 45;
    private const byte SlotIdsParameter = 46;
    private const byte NamesParameter = 47;
    private const byte UniqueIdsParameter = 48;
    private const byte CubeCountsParameter = 49;
    private const byte CpuParameter = 50;
    private const byte ControlTypesParameter = 59;

    public GarageSlotsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.GetGarageSlotsRequest;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    protected override GarageSnapshot ParseResponse(OperationResponse response)
    {
        int[] slotIds = (int[])response.Parameters[SlotIdsParameter];
        string[] names = (string[])response.Parameters[NamesParameter];
        string[] uniqueIds = (string[])response.Parameters[UniqueIdsParameter];
        int[] cubeCounts = (int[])response.Parameters[CubeCountsParameter];
        int[] cpu = (int[])response.Parameters[CpuParameter];
        int[] controlTypes = (int[])response.Parameters[ControlTypesParameter];
        GarageSnapshot snapshot = new GarageSnapshot();
        snapshot.CubeCount = Convert.ToUInt32(response.Parameters[CurrentSlotParameter]);
        snapshot.Slots = new FasterList<GarageSlotDependency>();
        snapshot.SlotIds = new FasterList<int>();
        for (int i = 0; i < slotIds.Length; i++)
        {
            uint slotId = (uint)slotIds[i];
            GarageSlotDependency slot = new GarageSlotDependency(slotId);
            slot.name = names[i];
            slot.uniqueSlotId = new UniqueSlotIdentifier(uniqueIds[i]);
            slot.numberCubes = (uint)cubeCounts[i];
            slot.robotCPU = (uint)cpu[i];
            slot.controlSetting = (ControlType)controlTypes[i];
            snapshot.Slots.Add(slot);
            snapshot.SlotIds.Add(slotIds[i]);
            SlotRecord record;
            if (!GameCache.entriesByKey.TryGetValue(slotId, out record))
            {
                record = new SlotRecord();
                GameCache.entriesByKey[slotId] = record;
            }
            record.itemName = slot.name;
            record.slot = slot.uniqueSlotId;
            record.control = slot.controlSetting;
        }
        return snapshot;
    }
}
