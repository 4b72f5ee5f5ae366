/// <summary>
/// Sends the injected RobotSummary to the server with operation code 19 and copies it into the
/// cached profile once the server answers. As a task, isDone and progress start as false and 0.
/// Complete sets them to true and 1 and calls every completion callback with true. Inject must be
/// called before the request is created, because CreateRequest reads the robot.
/// </summary>
internal sealed class SyncPlayerLoadoutRequest : global::NetworkOperation, global::Svelto.ServiceLayer.IServiceRequest<global::RobotSummary>, global::Svelto.Tasks.IAbstractTask, global::Svelto.Tasks.ITask, global::ISyncableRequest
{
	private global::RobotSummary robot;

	private global::System.Action<bool> onComplete;

	private bool done;

	private float progressValue;

	protected override byte GetOperationCode()
	{
		return 19;
	}

	public bool isDone
	{
		get
		{
			return this.done;
		}
	}

	private void SetDone(bool value)
	{
		this.done = value;
	}

	public float progress
	{
		get
		{
			return this.progressValue;
		}
	}

	private void SetProgress(float value)
	{
		this.progressValue = value;
	}

	public SyncPlayerLoadoutRequest() : base(global::StringResolver.ResolveString(1518578298), global::StringResolver.ResolveString(1518562484), 0)
	{
	}

	public void Inject(global::RobotSummary request)
	{
		this.robot = request;
	}

	public global::Svelto.Tasks.IAbstractTask OnComplete(global::System.Action<bool> onComplete)
	{
		// Combine appends to the delegate, so each OnComplete call adds another callback, and they
		// run in the order added. Returning this allows calls to be chained.
		this.onComplete = (global::System.Action<bool>)global::System.Delegate.Combine(this.onComplete, onComplete);
		return this;
	}

	protected override global::ExitGames.Client.Photon.OperationRequest CreateRequest()
	{
		return new global::ExitGames.Client.Photon.OperationRequest
		{
			OperationCode = this.GetOperationCode(),
			Parameters = new global::System.Collections.Generic.Dictionary<byte, object>
			{
				{
					// Parameter keys 2, 7 and 18 carry the robot's Name, IsLocked and IsHidden.
					2,
					this.robot.Name
				},
				{
					7,
					this.robot.IsLocked
				},
				{
					18,
					this.robot.IsHidden
				}
			}
		};
	}

	protected override void ParseResponse(global::ExitGames.Client.Photon.OperationResponse a)
	{
		// The profile is updated before Complete, so callbacks see the new cache. When profileData
		// is null, the exception is thrown before Complete, leaving isDone false and no callback
		// called.
		this.UpdateCachedProfile();
		this.Complete();
	}

	private void UpdateCachedProfile()
	{
		if (global::GameCache.profileData == null)
		{
			throw new global::System.Exception(global::StringResolver.ResolveString(1518562452));
		}
		global::GameCache.profileData.inn = this.robot.Name;
		global::GameCache.profileData.IsRobotLocked = this.robot.IsLocked;
		global::GameCache.profileData.IsRobotHidden = this.robot.IsHidden;
	}

	private void Complete()
	{
		this.SetDone(true);
		this.SetProgress(1f);
		if (this.onComplete != null)
		{
			this.onComplete(true);
		}
	}
}
