/// <summary>
/// Immutable record of whether aiming has a target and which id it has; the one-argument
/// constructor uses id 0.
/// </summary>
internal struct AimState
{
	public readonly bool HasTarget;

	public readonly int TargetId;

	public AimState(bool hasTarget) : this(hasTarget, 0)
	{
	}

	public AimState(bool hasTarget, int targetId)
	{
		this.HasTarget = hasTarget;
		this.TargetId = targetId;
	}
}
