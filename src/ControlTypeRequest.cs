using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;

internal sealed class ControlTypeRequest : QuitOnFailureRequest<ControlType>, IAnswerOnComplete<ControlType>, IServiceRequest<ControlParameters>, IRequestInjectable, IServiceRequest
{
	private ControlParameters _setControlTypePayload;

	public ControlTypeRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518562787), 0)
	{
	}

	protected override byte GetOperationCode9()
	{
		return 115;
	}

	public void Inject(ControlParameters _cst)
	{
		_setControlTypePayload = _cst;
	}

	protected override OperationRequest BuildOperationRequest()
	{
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[45] = Convert.ToInt32(_setControlTypePayload.targetId);
		dictionary[59] = (int)_setControlTypePayload.controlType;
		return new OperationRequest
		{
			Parameters = dictionary,
			OperationCode = GetOperationCode9()
		};
	}

	protected override ControlType ReadResponse(OperationResponse _operationResponse)
	{
		GameCache.entriesByKey[_setControlTypePayload.targetId].controlType = _setControlTypePayload.controlType;
		return _setControlTypePayload.controlType;
	}
}
