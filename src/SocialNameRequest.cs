using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal abstract class SocialNameRequest<T> : DefaultAlternativeService<T>
{
    protected string _userName;

    protected SocialNameRequest(string errorBody) : base(StringResolver.ResolveString(1518578298), errorBody, 0)
    {
    }

    public void Inject(string userName)
    {
        _userName = userName;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { (byte)SocialParameterCode.UserName, _userName } };
        return request;
    }
}
