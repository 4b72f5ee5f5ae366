using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class CubeRarityListRequest : CachedRequest<ReadOnlyDictionary<uint, CubeRarityData>>, CubeRarityRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<uint, CubeRarityData>>
{
    private const byte RaritiesParameter = 1;

    public CubeRarityListRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.CubeRarityData;
    }

    protected override bool TryGetCached(out ReadOnlyDictionary<uint, CubeRarityData> cached)
    {
        cached = GameCache.cubeRarities != null ? new ReadOnlyDictionary<uint, CubeRarityData>(GameCache.cubeRarities) : default(ReadOnlyDictionary<uint, CubeRarityData>);
        return GameCache.cubeRarities != null;
    }

    protected override ReadOnlyDictionary<uint, CubeRarityData> ParseResponse(OperationResponse response)
    {
        Dictionary<uint, CubeRarityData> rarities = new Dictionary<uint, CubeRarityData>();
        foreach (KeyValuePair<string, int> entry in (Dictionary<string, int>)response.Parameters[RaritiesParameter])
        {
            uint cubeId = Convert.ToUInt32(entry.Key, 16);
            rarities[cubeId] = new CubeRarityData(cubeId, (Loot.CubeRarity)entry.Value);
        }
        GameCache.cubeRarities = rarities;
        return new ReadOnlyDictionary<uint, CubeRarityData>(rarities);
    }
}
