/*
 * Builds a Photon operation that reports it requires authentication and carries one player id, set
 * through Inject, under parameter key 5. The id is 0 if Inject was never called.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class PlayerIdRequest : PhotonRequestBase, IServiceRequest<int>, CpuLoadRequest, IAnswerOnComplete, IServiceRequest
{
	public PlayerIdRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518517016), 0)
	{
	}

	public override bool RequiresAuthentication()
	{
		return true;
	}

	protected override byte GetOperationCode()
	{
		return 13;
	}

	public void Inject(int value)
	{
		this.playerId = value;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new Dictionary<byte, object>
			{
				{
					5,
					this.playerId
				}
			}
		};
	}

	private int playerId;
}
