/// <summary>
/// Photon request with operation code 10, no parameters, and RequiresAuthentication returning true.
/// The constructor passes two resolved strings and 0 to PhotonRequestBase.
/// </summary>
internal sealed class LoadAccountRequest : global::PhotonRequestBase, global::IAccountRequest
{
	public LoadAccountRequest() : base(global::StringResolver.ResolveString(1518578298), global::StringResolver.ResolveString(1518517073), 0)
	{
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	public override bool RequiresAuthentication()
	{
		return true;
	}

	[global::System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
		return 10;
	}

	protected override global::ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		return new global::ExitGames.Client.Photon.OperationRequest
		{
			OperationCode = this.GetOperationCode()
		};
	}
}
