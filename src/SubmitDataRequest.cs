/*
 * Sends the dictionary supplied through Inject as an operation request with operation code 25,
 * placing the dictionary under parameter key 30. Execute first publishes the same dictionary in
 * the static InviteRegistry.submittedData and then runs the base command. Inject belongs before
 * Execute.
 */
using Svelto.ServiceLayer;
using System.Collections.Generic;

internal sealed class SubmitDataRequest : AbstractActionCommand, IServiceRequest<Dictionary<string, object>>, IDataRequest, IAnswerOnComplete, IServiceRequest
{
	public SubmitDataRequest() : base( StringResolver.ResolveString( 1518578298 ), StringResolver.ResolveString( 1518517551 ), 0 )
	{
	}

	[System.Runtime.CompilerServices.SpecialName]
	protected override byte GetOperationCode()
	{
        return 25;
	}

	public void Inject( Dictionary<string, object> data )
	{
		requestData = data;
	}

	public override void Execute()
	{
        if (InviteRegistry.submittedData == null)
        {
            InviteRegistry.submittedData = new Dictionary<string, object>();
        }
        // Stores the injected dictionary itself, so later changes to it show through
        // InviteRegistry.submittedData.
        InviteRegistry.submittedData = requestData;
        base.Execute();
	}

	protected override ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
        ExitGames.Client.Photon.OperationRequest request = new ExitGames.Client.Photon.OperationRequest();
        Dictionary<byte,object> parameters = new Dictionary<byte, object>();
        parameters[30] = requestData;
        request.Parameters = parameters;
        request.OperationCode = GetOperationCode();
        return request;
	}

	private Dictionary<string, object> requestData;
}
