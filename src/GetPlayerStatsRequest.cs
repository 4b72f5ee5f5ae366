/// <summary>
/// Asks the server for three integer stats using operation code 89 and no parameters. The reply's
/// parameter 96 is read as a Photon Hashtable. Three entries, looked up by resolved string keys,
/// are cast to int and stored as the first, second and third values of an IntTriple. The base
/// constructor receives two resolved strings and zero.
/// </summary>
internal sealed class GetPlayerStatsRequest : QuitOnFailureRequest<IntTriple>, Svelto.ServiceLayer.IAnswerOnComplete<IntTriple>, ClaimEarningsRequest, Svelto.ServiceLayer.IServiceRequest {
    public GetPlayerStatsRequest() : base(StringResolver.ResolveString(1518566392), StringResolver.ResolveString(1518566352), 0) {
    }
    protected override byte GetOperationCode() {
        return 89;
    }
    protected override ExitGames.Client.Photon.OperationRequest CreateRequest() {
        return new ExitGames.Client.Photon.OperationRequest(){OperationCode = GetOperationCode()};
    }
    protected override IntTriple ParseResponse(ExitGames.Client.Photon.OperationResponse response) {
        ExitGames.Client.Photon.Hashtable stats = response.Parameters[(byte)96] as ExitGames.Client.Photon.Hashtable;
        IntTriple result = new IntTriple();
        result.FirstValue = (int)stats[StringResolver.ResolveString(1518566329)];
        result.SecondValue = (int)stats[StringResolver.ResolveString(1518566312)];
        result.ThirdValue = (int)stats[StringResolver.ResolveString(1518566303)];
        return result;
    }
}
