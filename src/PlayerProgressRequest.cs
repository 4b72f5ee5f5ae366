using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class PlayerProgressRequest : QuitOnFailureRequest<TimedSlot>, CubeStatusRequest
{
	public PlayerProgressRequest() : base(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518564155), 0)
	{
	}

	public void MarkCancelled()
	{
		this.bypassCache = true;
	}

	protected override byte GetOperationCode11()
	{
		return 58;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode11(),
			Parameters = new Dictionary<byte, object>()
		};
	}

	public override void Execute()
	{
		if (!this.bypassCache)
		{
			uint? acaq = GameCache.acaq;
			if (acaq != null)
			{
				uint? acar = GameCache.acar;
				if (acar != null)
				{
					uint? acas = GameCache.acas;
					if (acas != null)
					{
						bool? acat = GameCache.acat;
						if (acat != null)
						{
							TimedSlot obj = new TimedSlot(GameCache.acaq.Value, GameCache.acas.Value, GameCache.acat.Value, GameCache.acar.Value);
							base.odf().succeed(obj);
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
		Hashtable hashtable = response.Parameters[66] as Hashtable;
		uint num = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518564103)]);
		uint num2 = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518563572)]);
		bool flag = Convert.ToBoolean(hashtable[StringResolver.ResolveString(1518563576)]);
		uint num3 = Convert.ToUInt32(hashtable[StringResolver.ResolveString(1518563542)]);
		GameCache.acaq = new uint?(num);
		GameCache.acas = new uint?(num2);
		GameCache.acat = new bool?(flag);
		GameCache.acar = new uint?(num3);
		return new TimedSlot(num, num2, flag, num3);
	}

	private bool bypassCache;
}
