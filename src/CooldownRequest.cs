/*
 * Service request that reports the remaining cooldown as a TimeSpan and caches the last server
 * answer in GameCache.sceneData. Execute goes to the server when the cached duration is
 * TimeSpan.MaxValue or the stored end time still lies ahead; otherwise it answers locally from the
 * cached duration and time. ParseResponse stores what the server returned and signals completion.
 * ResetCooldown drops the cache, so the next Execute starts from a new CooldownData.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using Svelto.ServiceLayer;
using Svelto.Tasks;

internal sealed class CooldownRequest : QuitOnFailureRequest<TimeSpan>, IProgressTask, IAnswerOnComplete<TimeSpan>, ITask
{
	Action<bool> _onComplete;
	bool _isDone;
	float _progress;

	public CooldownRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518566849), 3)
	{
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

	protected override byte GetOperationCode()
	{
		return 15;
	}

	public IAbstractTask OnComplete(Action<bool> action)
	{
		_onComplete += action;

		return this;
	}

	public void ResetCooldown()
	{
		GameCache.sceneData = null;
	}

	public override void Execute()
	{
		if (GameCache.sceneData == null)
			GameCache.sceneData = new CooldownData();

		if (GameCache.sceneData.duration == TimeSpan.MaxValue)
		{
			base.Execute();
		}
		else if (DateTime.UtcNow < GameCache.sceneData.endTime)
		{
			base.Execute();
		}
		else if (GetAnswer() != null && GetAnswer().succeed != null)
		{
			// endTime holds the moment the server answer arrived, so the remaining time is
			// duration minus elapsed. For example, a 10 min cooldown read 4 min ago gives 6 min,
			// and once elapsed exceeds the duration the answer is zero.
			TimeSpan elapsed = DateTime.UtcNow - GameCache.sceneData.endTime;

			if (elapsed > GameCache.sceneData.duration)
				GetAnswer().succeed(default(TimeSpan));
			else
				GetAnswer().succeed(GameCache.sceneData.duration - elapsed);

			SetDone(true);
			SetProgress(1f);

			if (_onComplete != null)
				_onComplete(true);
		}
	}

	protected override OperationRequest CreateRequest()
	{
		OperationRequest operationRequest = new OperationRequest
		{
			Parameters = new Dictionary<byte, object>(),
			OperationCode = GetOperationCode()
		};

		return operationRequest;
	}

	protected override TimeSpan ParseResponse(OperationResponse response)
	{
		int days = (int)response.Parameters[8];
		int hours = (int)response.Parameters[13];
		int minutes = (int)response.Parameters[14];
		int seconds = (int)response.Parameters[15];

		TimeSpan cooldown = new TimeSpan(days, hours, minutes, seconds);

		GameCache.sceneData.duration = cooldown;

		// A zero cooldown stores DateTime.MinValue, so a later local Execute sees a huge elapsed
		// time and answers zero.
		if (cooldown.TotalSeconds > 0d)
			GameCache.sceneData.endTime = DateTime.UtcNow;
		else
			GameCache.sceneData.endTime = DateTime.MinValue;

		SetDone(true);
		SetProgress(1f);

		if (_onComplete != null)
			_onComplete(true);

		return cooldown;
	}
}
