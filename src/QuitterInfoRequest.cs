/*
 * Photon operation with code 3 that reads a bool from response parameter 19 and an int from
 * parameter 15 into a QuitterInfo.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class QuitterInfoRequest : PhotonOperation<LobbyServiceLayer.QuitterInfo>, IAnswerOnComplete<LobbyServiceLayer.QuitterInfo>, IQuitterInfoRequest, IServiceRequest
{
	public QuitterInfoRequest() : base(StringResolver.ResolveString(1518592519), StringResolver.ResolveString(1518593011), 3)
	{
	}

	[SpecialName]
	protected override byte GetOperationCode()
	{
		return 3;
	}

	protected override LobbyServiceLayer.QuitterInfo ParseResponse(OperationResponse response)
	{
		// The casts throw KeyNotFoundException if a key is absent and InvalidCastException if a
		// value has another type.
		bool bRaised = (bool)((Dictionary<byte, object>)response.Parameters)[19];
		int id = (int)((Dictionary<byte, object>)response.Parameters)[15];
		return new LobbyServiceLayer.QuitterInfo(bRaised, id);
	}
}
