/*
 * Asks the server for a user name through the service layer. It sends an operation request with no
 * parameters and reads the name from the response.
 */
using ExitGames.Client.Photon;
using System;
using Svelto.ServiceLayer;

sealed class StringResponseRequest : QuitOnFailureRequest<string>, IAnswerOnComplete<string>, UserNameRequest, IServiceRequest
{
    public StringResponseRequest() : base("GetUserName", "get name", 0)
    {
    }

    protected override byte GetOperationCode() { return 106; }

    protected override OperationRequest CreateRequest() 
    {
        var request = new OperationRequest
        {
            OperationCode = GetOperationCode(),
        };

        return request;
    }

    protected override string ParseResponse(OperationResponse response)
    {
        // Convert.ToString turns a null parameter value into an empty string. A missing key makes
        // the dictionary indexer throw.
        string name = Convert.ToString(response.Parameters[(byte)120]);
		return name;
    }
}
