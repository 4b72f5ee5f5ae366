using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerFlagRequest : QuitOnFailureRequest<bool>, IAnswerOnComplete<bool>, ConfirmRequest, IServiceRequest
{
	public ServerFlagRequest() : base(StringResolver.ResolveString(1518559884), StringResolver.ResolveString(1518593002), 0)
	{
	}

	protected override byte GetOperationCode9()
	{
		return 102;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode9()
		};
	}

	protected override bool ReadResponse(OperationResponse _operationResponse)
	{
		bool flag = Convert.ToBoolean(_operationResponse.Parameters[111]);
		return flag;
	}
}
