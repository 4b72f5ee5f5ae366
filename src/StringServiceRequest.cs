/*
 * Service request with operation code 8 that sends no parameters and reads its string result from
 * response parameter 2.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class StringServiceRequest : QuitOnFailureRequest<string>, IAnswerOnComplete<string>, IStringServiceRequest, IServiceRequest
{
	public StringServiceRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518552646), 3)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 8;
	}

	protected override string ParseResponse(OperationResponse response)
	{
		return (string)((Dictionary<byte, object>)response.Parameters)[2];
	}

	protected override OperationRequest CreateRequest()
	{
		// The request carries only the operation code. The cast on the response throws if
		// parameter 2 is missing or is not a string.
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode()
		};
	}
}
