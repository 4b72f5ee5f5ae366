/*
 * Fetches an int array from the server (operation 7, parameter 1) and caches it, wrapped, in
 * GameCache.playerData. Later Executes answer from that cache without a network call.
 */
using System.Collections.Generic;

using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class CrateInfoRequest : QuitOnFailureRequest<IndexArrayHolder>, IAnswerOnComplete<IndexArrayHolder>, IRequestResult
{
    public CrateInfoRequest() : base(Const.NetworkEvents.EVENT_ROUTER_IDENTIFIER, Const.NetworkEvents.SERVICE_REQUEST_INIT, 0)
	{

	}

	public override void Execute()
	{
		// An answer must be set before Execute, because the cached path calls GetAnswer().succeed
		// directly and skips the base request.
		if (GameCache.playerData != null)
		{
			GetAnswer().succeed(GameCache.playerData);
			return;
		}

		base.Execute();
	}  

	protected override byte GetOperationCode()
	{
		return 7;
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};

		return operationRequest;
	}

	protected override IndexArrayHolder ParseResponse(OperationResponse response)
	{
		GameCache.playerData = new IndexArrayHolder((int[])response.Parameters[1]);
		return GameCache.playerData;
	}
}
