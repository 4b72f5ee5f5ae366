/*
 * Fetches the client configuration with a Photon request and caches it in GameCache.profileData,
 * so later Execute calls answer from the cache without sending a new request. ParseResponse builds
 * the config from the response table, and the succeed callback receives the result on either path.
 */
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class AccountInfoRequest : QuitOnFailureRequest<ClientConfig>, IAnswerOnComplete<ClientConfig>, IRequestMarker2, IServiceRequest
{
	public AccountInfoRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518565701), 3)
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 18;
	}

	public override void Execute()
	{
		// With a cached config no request is sent and the callback gets the shared cached
		// instance; if there is no answer or no succeed handler, nothing is called.
		if (GameCache.profileData == null)
		{
			base.Execute();
		}
		else if (this.GetAnswer() != null && this.GetAnswer().succeed != null)
		{
			this.GetAnswer().succeed(GameCache.profileData);
		}
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest result = new OperationRequest();
		result.Parameters = new Dictionary<byte, object>();
		result.OperationCode = this.GetOperationCode();
		return result;
	}

	protected override ClientConfig ParseResponse(OperationResponse response)
	{
		// Parameter 17 must hold a Hashtable with all four keys read below, and a missing or
		// mistyped value makes a cast throw.
		Hashtable hashtable = (Hashtable)response.Parameters[17];
		// The cache is replaced before any field is read, so a cast failing further down leaves it
		// holding a partly filled config.
		GameCache.profileData = new ClientConfig();
		Dictionary<string, string> dictionary = (Dictionary<string, string>)hashtable[StringResolver.ResolveString(1518565669)];
		// The headers are copied into a new dictionary, so the config does not share the
		// response's dictionary.
		Dictionary<string, string> dictionary2 = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> keyValuePair in dictionary)
		{
			dictionary2[keyValuePair.Key] = keyValuePair.Value;
		}
		GameCache.profileData.Headers = dictionary2;
		string text = (string)hashtable[StringResolver.ResolveString(1518585859)];
		// The endpoint comes from the response only when it names an existing header key;
		// otherwise a fixed default is used.
		if (GameCache.profileData.Headers.ContainsKey(text))
		{
			GameCache.profileData.Endpoint = text;
		}
		else
		{
			GameCache.profileData.Endpoint = StringResolver.ResolveString(1518577951);
		}
		GameCache.profileData.AutoReconnect = (bool)hashtable[StringResolver.ResolveString(1518565653)];
		GameCache.profileData.KeepAlive = (bool)hashtable[StringResolver.ResolveString(1518565659)];
		return GameCache.profileData;
	}
}
