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
		if (GameCache.playerData != null)
		{
			GetAnswer().succeed(GameCache.playerData);
			return;
		}

		base.Execute();
	}  

	protected override byte GetOperationCode15()
	{
		return 7;
	}

	protected override OperationRequest CreateOperationRequest()
	{
		OperationRequest operationRequest = new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode15()
		};

		return operationRequest;
	}
}
