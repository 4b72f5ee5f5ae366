/*
 * Fetches a uint from the server once and caches it in GameCache.selectedId, which is static.
 * Later executions answer from the cache without sending a request. The value is read from
 * response parameter 68 and converted to uint.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class FetchCounterRequest : QuitOnFailureRequest<uint>, IAnswerOnComplete<uint>, IFetchCounterRequest, IFetchMaxGarageSlotCountRequest, IServiceRequest
{
	public FetchCounterRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518563456), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 60;
	}

	public override void Execute()
	{
		uint? num = GameCache.selectedId;
		if (num == null)
		{
			base.Execute();
		}
		else
		{
			// A cached value, including 0, counts as present; only null triggers a request.
			base.GetAnswer().succeed(GameCache.selectedId.Value);
		}
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = 60
		};
	}

	protected override uint ParseResponse(OperationResponse operationResponse)
	{
		uint num = Convert.ToUInt32(operationResponse.Parameters[68]);
		GameCache.selectedId = new uint?(num);
		return num;
	}
}
