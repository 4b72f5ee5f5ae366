/// <summary>
/// Fetches power bar settings with operation code 51 and caches them in GameCache. Execute sends
/// the request only when no cached settings exist. Otherwise it passes the cached object straight
/// to the answer's success callback, if one is set, without a server round trip. ParseResponse
/// reads the hashtable under parameter 61, wraps it in PowerBarSettingsData and stores it in the
/// cache, so later calls are served locally.
/// </summary>
internal sealed class GetPowerBarSettingsRequest : global::QuitOnFailureRequest<global::PowerBarSettingsData>, global::Svelto.ServiceLayer.IAnswerOnComplete<global::PowerBarSettingsData>, global::IPowerBarRequest, global::Svelto.ServiceLayer.IServiceRequest
{
	public GetPowerBarSettingsRequest() : base(global::StringResolver.ResolveString(1518578298), global::StringResolver.ResolveString(1518565815), 3)
	{
	}

	void global::Svelto.ServiceLayer.IServiceRequest.Execute()
	{
		if (global::GameCache.powerBarSettings == null)
		{
			base.Execute();
		}
		else if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
		{
			this.GetAnswer().succeed(global::GameCache.powerBarSettings);
		}
	}

	protected override global::PowerBarSettingsData ParseResponse(global::ExitGames.Client.Photon.OperationResponse operationResponse)
	{
		global::ExitGames.Client.Photon.Hashtable hashtable = (global::ExitGames.Client.Photon.Hashtable)operationResponse.Parameters[61];
		global::PowerBarSettingsData powerBarSettingsData = new global::PowerBarSettingsData(hashtable);
		global::GameCache.powerBarSettings = powerBarSettingsData;
		return powerBarSettingsData;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 51;
	}

	protected override global::ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		return new global::ExitGames.Client.Photon.OperationRequest
		{
			// The request is sent with an empty parameter dictionary.
			Parameters = new global::System.Collections.Generic.Dictionary<byte, object>(),
			OperationCode = this.GetOperationCode()
		};
	}
}
