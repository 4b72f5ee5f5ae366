using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

sealed class PlayerInfoRequest : QuitOnFailureRequest<IntTriple>, IServiceRequest<int>, IAnswerOnComplete<IntTriple>
{
    public PlayerInfoRequest() : base(StringResolver.ResolveString(1518599864), StringResolver.ResolveString(1518552591), 0)
    {
    }

    protected override byte GetOperationCode()
    {
        return 91;
    }

    public void Inject(int data)
    {
        _data = data;
    }
    
    protected override OperationRequest CreateRequest()
    {
        var parameters = new Dictionary<byte, object>();
        parameters[94] = _data;
        return new OperationRequest { OperationCode = GetOperationCode(), Parameters = parameters };
    }

    protected override IntTriple ParseResponse(OperationResponse response)
    {
        Hashtable h = response.Parameters[96] as Hashtable;

        IntTriple result = new IntTriple();
        result.FirstValue = (int)h[StringResolver.ResolveString(1518566329)];
        result.SecondValue = (int)h[StringResolver.ResolveString(1518566312)];
        result.ThirdValue = (int)h[StringResolver.ResolveString(1518566303)];

        return result;
    }

    private int _data;
}
