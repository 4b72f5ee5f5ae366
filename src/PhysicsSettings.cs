/// <summary>
/// Plain holder for five physics values; the parameterless constructor leaves the floats at zero
/// and the flags false.
/// </summary>
internal sealed class PhysicsSettings
{
	public float gravityScale;

	public float drag;

	public bool useGravity;

	public bool isKinematic;

	public bool canCollide;

	public PhysicsSettings(float gravityScale, float drag, bool useGravity, bool isKinematic, bool canCollide)
	{
		this.gravityScale = gravityScale;
		this.drag = drag;
		this.useGravity = useGravity;
		this.isKinematic = isKinematic;
		this.canCollide = canCollide;
	}

	public PhysicsSettings()
	{
	}
}
