/// <summary>
/// Service request with operation code 12 that sends the injected tier as parameter 8, then drops
/// that tier from the shared string cache.
/// </summary>
internal sealed class RemoveFromListRequest : ListServiceRequestBase<RequestResult>, Svelto.ServiceLayer.IAnswerOnComplete<RequestResult>, Svelto.ServiceLayer.IServiceRequest<string>, ILoginRequiredServiceRequest, Svelto.ServiceLayer.IServiceRequest
{
	private string _tier;

	public RemoveFromListRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518578009), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 12;
	}

	public void Inject(string tier)
	{
		_tier = tier;
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		ExitGames.Client.Photon.OperationRequest operationRequest = new ExitGames.Client.Photon.OperationRequest();
		operationRequest.OperationCode = GetOperationCode();
		System.Collections.Generic.Dictionary<byte, object> dictionary;
		System.Collections.Generic.Dictionary<byte, object> parameters = dictionary = new System.Collections.Generic.Dictionary<byte, object>();
		parameters.Add(8, _tier);
		operationRequest.Parameters = dictionary;
		return operationRequest;
	}

	/// <summary>
	/// The response content is not read: the result is always successful, with no error and a
	/// read-only view of the cache as data. Inject must have set the tier, and the cache entry
	/// removed is its upper-case form.
	/// </summary>
	protected override RequestResult ParseResponse(ExitGames.Client.Photon.OperationResponse response)
	{
		GameCache.cachedStrings.Remove(_tier.ToUpper());
		RequestResult result;
		RequestResult answer = result = new RequestResult();
		answer.Successful = true;
		answer.Error = null;
		answer.Data = GameCache.cachedStrings.AsReadOnly();
		result = answer;
		return result;
	}
}
