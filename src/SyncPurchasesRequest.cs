/*
 * Sends a network operation with code 112 whose two parameters come from the injected
 * SyncRequestData. On any response it stores that data in GameCache.syncRequest before base
 * handling. Inject must run before the request is built.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Mothership;
using Svelto.ServiceLayer;

internal sealed class SyncPurchasesRequest : NetworkOperation, IServiceRequest<SyncRequestData>, IRequestInjectable2, IAnswerOnComplete, IServiceRequest
{
	public SyncPurchasesRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518559918), ErrorOption.None)
	{
	}

	protected override byte GetOperationCode()
	{
		return 112;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		Dictionary<byte, object> parameters;
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary.Add(131, this.Resource.wfd);
		dictionary.Add(132, this.Resource.wfe);
		parameters = dictionary;
		return new OperationRequest
		{
			Parameters = parameters
		};
	}

	public void Inject(SyncRequestData resource)
	{
		this.Resource = resource;
	}

	protected override void OnOperationResponse(OperationResponse operationResponse)
	{
		// Stored before the base call and without checking the response's return code.
		GameCache.syncRequest = this.Resource;
		base.OnOperationResponse(operationResponse);
	}

	private SyncRequestData Resource;
}
