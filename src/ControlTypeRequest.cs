/*
 * Sends a control-type change for one target as a service request with operation code 115. Once
 * the request is answered, it records the new control type in the game cache entry for that target
 * and returns it. Inject must supply the payload before the request is built.
 */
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

	protected override byte GetOperationCode()
	{
		return 115;
	}

	public void Inject(ControlParameters _cst)
	{
		_setControlTypePayload = _cst;
	}

	protected override OperationRequest CreateRequest()
	{
		Dictionary<byte, object> dictionary = new Dictionary<byte, object>();
		dictionary[45] = Convert.ToInt32(_setControlTypePayload.targetId);
		dictionary[59] = (int)_setControlTypePayload.controlType;
		return new OperationRequest
		{
			Parameters = dictionary,
			OperationCode = GetOperationCode()
		};
	}

	protected override ControlType ParseResponse(OperationResponse _operationResponse)
	{
		// The response body is not read; both the cached value and the returned value come from
		// the injected payload.
		GameCache.entriesByKey[_setControlTypePayload.targetId].control = _setControlTypePayload.controlType;
		return _setControlTypePayload.controlType;
	}
}
