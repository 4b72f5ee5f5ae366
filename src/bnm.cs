using System.Collections.Generic;
using ExitGames.Client.Photon;

internal sealed class bnm : AnswerableServiceRequest, CheckEACValidationRequest
{
    private const byte UserTokenParameterCode = 64;

    private byte[] _userToken;

    public bnm() : base(StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.Error), StringTableBase<StringTable>.Instance.GetString(StringTableBase<StringTable>.LoginError.UnknownError), 0)
    {
    }

    public void Inject(byte[] userToken)
    {
        _userToken = userToken;
    }

    public override void Execute()
    {
        PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
    }

    protected override byte GetOperationCode()
    {
        return 37;
    }

    protected override byte GetDefaultKind()
    {
        return 0;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = new OperationRequest();
        request.OperationCode = GetOperationCode();
        request.Parameters = new Dictionary<byte, object> { { UserTokenParameterCode, _userToken } };
        return request;
    }

    protected override void ProcessResponse(OperationResponse response)
    {
        if (response.ReturnCode != 0)
        {
            throw new ValidateEACException(response.DebugMessage);
        }
    }
}
