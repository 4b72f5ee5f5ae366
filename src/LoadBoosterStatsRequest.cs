using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class LoadBoosterStatsRequest : CachedRequest<ReadOnlyDictionary<ItemCategory, BoosterStatsData>>, RetrieveBoosterStatsFromServer, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<ItemCategory, BoosterStatsData>>
{
    private const byte BoosterStatsParameter = 1;

    public LoadBoosterStatsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518505138), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.LoadBoosterStatsData;
    }

    protected override bool TryGetCached(out ReadOnlyDictionary<ItemCategory, BoosterStatsData> cached)
    {
        cached = GameCache.boosterStats != null ? new ReadOnlyDictionary<ItemCategory, BoosterStatsData>(GameCache.boosterStats) : default(ReadOnlyDictionary<ItemCategory, BoosterStatsData>);
        return GameCache.boosterStats != null;
    }

    protected override ReadOnlyDictionary<ItemCategory, BoosterStatsData> ParseResponse(OperationResponse response)
    {
        Dictionary<ItemCategory, BoosterStatsData> stats = new Dictionary<ItemCategory, BoosterStatsData>();
        foreach (DictionaryEntry entry in (IDictionary)response.Parameters[BoosterStatsParameter])
        {
            stats[(ItemCategory)Convert.ToInt32(entry.Key)] = new BoosterStatsData(Convert.ToSingle(entry.Value));
        }
        GameCache.boosterStats = stats;
        return new ReadOnlyDictionary<ItemCategory, BoosterStatsData>(stats);
    }
}
