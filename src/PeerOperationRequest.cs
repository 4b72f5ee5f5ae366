internal sealed class PeerOperationRequest : PhotonRequestBase2, IPeerOperationRequest, Svelto.ServiceLayer.IServiceRequest {
	/* Constructors */
	public PeerOperationRequest() : base( StringResolver.ResolveString( 1518578298 ), StringResolver.ResolveString( 1518577982 ), 0 ) {}

	/* Properties */
	protected override byte _OperationCode => 14;

	/* Methods */
	protected override ExitGames.Client.Photon.OperationRequest _CreateRequest() => new ExitGames.Client.Photon.OperationRequest() { OperationCode = _OperationCode };
}
