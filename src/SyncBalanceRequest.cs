/*
 * Service request with operation code 64 that sends a dictionary of uint pairs, serialized with
 * BinaryFormatter under parameter 72. It parses the reply into a currency balance and item counts.
 * The response also updates the static GameCache: cachedTicks gets the raw currency value, and
 * mappingTable takes in each parsed item count. Inject must be called before the request is
 * created.
 */
using System.Collections.Generic;
using System.IO;
using System;
using System.Runtime.Serialization.Formatters.Binary;

internal sealed class SyncBalanceRequest : QuitOnFailureRequest<BalanceRecord>, Svelto.ServiceLayer.IAnswerOnComplete<BalanceRecord>, Svelto.ServiceLayer.IServiceRequest<System.Collections.Generic.Dictionary<uint, uint>>, azx, Svelto.ServiceLayer.IServiceRequest
{
    private System.Collections.Generic.Dictionary<uint, uint> __mRequestedItems;

    public SyncBalanceRequest()
        : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565847), (byte)0)
    {
        return;
    }

    [System.Runtime.CompilerServices.SpecialName]
    protected override byte GetOperationCode()
    {
        return 64;
    }

    public void Inject(System.Collections.Generic.Dictionary<uint, uint> request)
    {
        // The request keeps its own copy, so later changes to the caller's dictionary do not alter
        // what gets sent.
        this.__mRequestedItems = new System.Collections.Generic.Dictionary<uint, uint>(request);
        return;
    }

    protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
    {
        ExitGames.Client.Photon.OperationRequest request;
        request = new ExitGames.Client.Photon.OperationRequest();
        request.Parameters = new System.Collections.Generic.Dictionary<byte, object>();
        Dictionary<uint, uint> weaponToMove;
        weaponToMove = new Dictionary<uint, uint>();
        foreach (KeyValuePair<uint, uint> itemId in this.__mRequestedItems)
            weaponToMove.Add(itemId.Key, itemId.Value);

        BinaryFormatter binaryFormatter;
        binaryFormatter = new BinaryFormatter();
        MemoryStream streamToMove;
        streamToMove = new MemoryStream();
        // The whole dictionary is sent as one BinaryFormatter byte array, not as separate Photon
        // parameters.
        binaryFormatter.Serialize(streamToMove, weaponToMove);
        request.Parameters[(byte)72] = streamToMove.ToArray();
        request.OperationCode = this.GetOperationCode();
        return request;
    }

    protected override BalanceRecord ParseResponse(ExitGames.Client.Photon.OperationResponse response)
    {
        Dictionary<string, int> weaponData;
        weaponData = response.Parameters[(byte)73] as Dictionary<string, int>;
        long softCurrencyLong;
        // Convert.ToUInt32 below throws OverflowException for a negative value or one above
        // uint.MaxValue. cachedTicks always keeps the full long value.
        softCurrencyLong = Convert.ToInt64(response.Parameters[(byte)74]);
        Balance statsReceived;
        statsReceived = new Balance();
        statsReceived.softCurrency = Convert.ToUInt32(softCurrencyLong);
        GameCache.cachedTicks = softCurrencyLong;
        if (GameCache.mappingTable == null)
            GameCache.mappingTable = new Dictionary<uint, uint>();

        Dictionary<uint, uint> weaponAdded;
        weaponAdded = new Dictionary<uint, uint>();
        foreach (KeyValuePair<string, int> weaponObj in weaponData)
        {
            uint weaponId2;
            // Keys arrive as hexadecimal strings; for example, "1A" parses to 26.
            weaponId2 = Convert.ToUInt32(weaponObj.Key, 16);
            uint weaponCount;
            weaponCount = Convert.ToUInt32(weaponObj.Value);
            // mappingTable is merged, not replaced: keys from this response are overwritten and
            // all other keys are kept. weaponAdded holds only this response's entries.
            GameCache.mappingTable[weaponId2] = weaponCount;
            weaponAdded[weaponId2] = weaponCount;
        }

        return new BalanceRecord(statsReceived, new System.Collections.Generic.Dictionary<uint, uint>(weaponAdded));
    }
}
