using System;
using ExitGames.Client.Photon;

internal sealed class RedeemCodeRequest : AnswerableRequest<ServiceResponse>, ServiceRequest
{
    private string _code;

    public RedeemCodeRequest() : base(StringResolver.ResolveString(1518551412), StringResolver.ResolveString(1518551412), 0)
    {
    }

    public void Inject(string code)
    {
        _code = code;
    }

    public override void Execute()
    {
        PhotonRequestQueue.GetInstance().Enqueue(new RequestHandler(this));
    }

    protected override byte GetOperationCode()
    {
        return 120;
    }

    protected override byte GetDefaultKind()
    {
        return 0;
    }

    protected override OperationRequest CreateRequest()
    {
        OperationRequest request = base.CreateRequest();
        request.Parameters[1] = _code;
        return request;
    }

    protected override ServiceResponse ParseResponse(OperationResponse response)
    {
        bool success = Convert.ToBoolean(response.Parameters[1]);
        string message = ReadString(response, 2);
        float duration = response.Parameters.ContainsKey(3) ? Convert.ToSingle(response.Parameters[3]) : 0f;
        string error = ReadString(response, 4);
        string displayText = ReadString(response, 5);
        string payload = ReadString(response, 6);
        return new ServiceResponse(success, message, duration, error, displayText, payload);
    }

    private static string ReadString(OperationResponse response, byte key)
    {
        object value;
        if (response.Parameters.TryGetValue(key, out value) && value != null)
        {
            return value.ToString();
        }
        return string.Empty;
    }
}
