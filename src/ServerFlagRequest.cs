/*
 * Sends a request with no parameters and operation code 102, then reads parameter 111 of the
 * response as a boolean answer.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ServerFlagRequest : QuitOnFailureRequest<bool>, IAnswerOnComplete<bool>, ConfirmRequest, IServiceRequest
{
	public ServerFlagRequest() : base(StringResolver.ResolveString(1518559884), StringResolver.ResolveString(1518593002), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 102;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};
	}

	protected override bool ParseResponse(OperationResponse _operationResponse)
	{
		// Convert.ToBoolean accepts a bool, a number or text such as "true" stored under that key.
		bool flag = Convert.ToBoolean(_operationResponse.Parameters[111]);
		return flag;
	}
}
