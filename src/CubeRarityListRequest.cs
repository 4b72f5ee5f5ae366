using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class CubeRarityListRequest : QuitOnFailureRequest<ReadOnlyDictionary<uint, CubeRarityData>>, CubeRarityRequest, IServiceRequest, IAnswerOnComplete<ReadOnlyDictionary<uint, CubeRarityData>>
{
    private const byte RaritiesParameter = 1;

    public CubeRarityListRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517737), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return (byte)Services.Web.Photon.WebServicesOperationCode.CubeRarityData;
    }

    protected override OperationRequest CreateRequest()
    {
        return new OperationRequest
        {
            Parameters = new Dictionary<byte, object>(),
            OperationCode = GetOperationCode()
        };
    }

    public override void Execute()
    {
        if (GameCache.cubeRarities != null)
        {
            if (GetAnswer() != null && GetAnswer().succeed != null)
            {
                GetAnswer().succeed(new ReadOnlyDictionary<uint, CubeRarityData>(GameCache.cubeRarities));
            }
        }
        else
        {
            base.Execute();
        }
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
