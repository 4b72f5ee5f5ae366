/*
 * Photon request with operation code 58 and no parameters, which produces a TimedSlot of three
 * unsigned values and a flag. Execute answers straight from GameCache when all four cached values
 * are present. ParseResponse fills that cache from the server reply, so after one successful reply
 * later requests skip the network unless MarkCancelled has been called.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PlayerProgressRequest : QuitOnFailureRequest<TimedSlot>, CubeStatusRequest
{
	public PlayerProgressRequest() : base(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518564155), 0)
	{
	}

	/// <summary>
	/// Makes the next Execute go to the server even when the cache is complete.
	/// </summary>
	public void MarkCancelled()
	{
		this.bypassCache = true;
	}

	protected override byte GetOperationCode()
	{
		return 58;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	public override void Execute()
	{
		if (!this.bypassCache)
		{
			uint? acaq = GameCache.cachedValueC;
			if (acaq != null)
			{
				uint? acar = GameCache.cachedValueD;
				if (acar != null)
				{
					uint? acas = GameCache.cachedValueE;
					if (acas != null)
					{
						bool? acat = GameCache.cachedFlagB;
						if (acat != null)
						{
							// The argument order C, E, flag, D matches the one used in
							// ParseResponse, so cached and fresh results are built the same way.
							TimedSlot obj = new TimedSlot(GameCache.cachedValueC.Value, GameCache.cachedValueE.Value, GameCache.cachedFlagB.Value, GameCache.cachedValueD.Value);
							base.GetAnswer().succeed(obj);
							return;
						}
					}
				}
			}
		}
		base.Execute();
	}

	protected override TimedSlot ParseResponse(OperationResponse response)
	{
		// Parameter 66 of the reply holds a hashtable containing the four values.
		Hashtable hashtable = response.Parameters[66] as Hashtable;
		uint num = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518564103)]);
		uint num2 = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518563572)]);
		bool flag = Convert.ToBoolean(hashtable[StringResolver.ResolveString(1518563576)]);
		uint num3 = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518563542)]);
		GameCache.cachedValueC = new uint?(num);
		GameCache.cachedValueE = new uint?(num2);
		GameCache.cachedFlagB = new bool?(flag);
		GameCache.cachedValueD = new uint?(num3);
		return new TimedSlot(num, num2, flag, num3);
	}

	private bool bypassCache;
}
