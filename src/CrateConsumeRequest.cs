/*
 * Sends a Photon operation that carries a single crate guid, set beforehand through Inject. It
 * then merges the server's hex-keyed totals into GameCache.mappingTable and calls
 * GameObjectResolver.see for each cached loot crate whose guid matches. Inject must run before
 * CreateRequest, or the request carries a null guid.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Loot;
using Svelto.ServiceLayer;

internal sealed class CrateConsumeRequest : QuitOnFailureRequest<bool>, IServiceRequest, IAnswerOnComplete<bool>, IServiceRequest<PlayerNameInfo>, INameRequest
{
	public CrateConsumeRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565872), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 78;
	}

	public void Inject(PlayerNameInfo info)
	{
		this.crateGuid = info.osn;
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest();
		operationRequest.OperationCode = this.GetOperationCode();
		string[] parameter = new string[]
		{
			string.Empty
		};
		parameter[0] = this.crateGuid;
		operationRequest.Parameters = new Dictionary<byte, object>
		{
			{
				84,
				parameter
			},
			{
				90,
				false
			}
		};
		return operationRequest;
	}

	protected override bool ParseResponse(OperationResponse response)
	{
		if (GameCache.mappingTable == null)
		{
			GameCache.mappingTable = new Dictionary<uint, uint>();
		}
		// Each key is a hexadecimal string and each value an int: "1A" with 7 stores
		// mappingTable[26] = 7, replacing any earlier entry for that key.
		foreach (KeyValuePair<string, int> keyValuePair in (response.Parameters[73] as Dictionary<string, int>))
		{
			uint key = Convert.ToUInt32(keyValuePair.Key, 16);
			uint value = Convert.ToUInt32(keyValuePair.Value);
			GameCache.mappingTable[key] = value;
		}
		if (GameCache.lootCrates == null)
		{
			GameCache.lootCrates = new List<LootCrate>();
		}
		for (int i = 0; i < GameCache.lootCrates.Count; i++)
		{
			// Every index whose guid equals crateGuid is passed to see, not only the first.
			if (GameCache.lootCrates[i].guid.CompareTo(this.crateGuid) == 0)
			{
				GameObjectResolver.see<LootCrate>(GameCache.lootCrates, i);
			}
		}
		return true;
	}

	private string crateGuid;
}
