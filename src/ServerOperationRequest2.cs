/*
 * Photon request that sends a bare operation with code 13 and only that code set; the base
 * constructor gets two resolved strings and zero.
 */
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class ServerOperationRequest2 : PhotonRequestBase, IOperationRequest2, IServiceRequest
{
	public ServerOperationRequest2() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518577982), 0)
	{

	}

	protected override byte GetOperationCode()
	{
		return 13;
	}

	protected override OperationRequest CreateRequest()
	{
		return new OperationRequest() { OperationCode = GetOperationCode() };
	}
}
