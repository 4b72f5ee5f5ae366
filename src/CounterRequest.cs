/*
 * Request with operation code 77 and no parameters that returns the server's integer under
 * response key 84. It then marks itself done at full progress and fires any OnComplete callbacks
 * with true.
 */
using System;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class CounterRequest : QuitOnFailureRequest<int>, IAnswerOnComplete<int>, ICounterRequest, ITask
{
	Action<bool> _onComplete;
	bool _isDone;
	float _progress;

	public CounterRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518566461), 0)
	{
	}

	protected override byte GetOperationCode()
	{
		return 77;
	}

	public bool isDone
	{
		get { return _isDone; }
	}

	void SetDone(bool value)
	{
		_isDone = value;
	}

	public float progress
	{
		get { return _progress; }
	}

	void SetProgress(float value)
	{
		_progress = value;
	}

	void Complete()
	{
		SetDone(true);
		SetProgress(1f);

		if (_onComplete != null)
			_onComplete(true);
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		// Callbacks accumulate; every registered action runs on each completed response.
		_onComplete += action;

		return this;
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest
		{
			OperationCode = GetOperationCode()
		};

		return operationRequest;
	}

	protected override int ParseResponse(OperationResponse response)
	{
		// The cast throws if the value under key 84 is not a boxed int.
		int counter = (int)response[84];

		Complete();

		return counter;
	}
}
