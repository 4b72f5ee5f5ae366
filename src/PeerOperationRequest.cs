/// <summary>
/// A Photon request with operation code 14 and no parameters. The base gets two resolved strings
/// and zero, and CreateRequest builds the bare request from GetOperationCode.
/// </summary>
internal sealed class PeerOperationRequest : PhotonRequestBase, IPeerOperationRequest, Svelto.ServiceLayer.IServiceRequest {
	/* Constructors */
	public PeerOperationRequest() : base( StringResolver.ResolveString( 1518578298 ), StringResolver.ResolveString( 1518577982 ), 0 ) {}

	/* Properties */
	protected override byte GetOperationCode() => 14;

	/* Methods */
	protected override ExitGames.Client.Photon.OperationRequest CreateRequest() => new ExitGames.Client.Photon.OperationRequest() { OperationCode = GetOperationCode() };
}
