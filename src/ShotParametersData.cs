/// <summary>
/// Plain mutable holder for one shot's parameters. Configure sets all eleven fields at once by
/// copying its eleven arguments in order: the first into shotIndex, the second into targetCell, and
/// so on through range. Callers must therefore pass values in field order, whatever the parameter
/// names say.
/// </summary>
internal sealed class ShotParametersData
{
	public int shotIndex;

	public global::Byte3 targetCell;

	public global::UnityEngine.Vector3 position;

	public bool isCritical;

	public bool isHealing;

	public bool isShielded;

	public bool isChained;

	public bool isExplosive;

	public bool isPersistent;

	public global::TargetType targetType;

	public float range;

	public void Configure(int trapUniqueId, global::Byte3 pos, global::UnityEngine.Vector3 worldPos, bool facingRight, bool hasCollider, bool canSpawn, bool previewOnly, bool skipCallbacks, bool isAERTrap, global::TargetType proximityCheck, float buildModeRange)
	{
		this.shotIndex = trapUniqueId;
		this.targetCell = pos;
		this.position = worldPos;
		this.isCritical = facingRight;
		this.isHealing = hasCollider;
		this.isShielded = canSpawn;
		this.isChained = previewOnly;
		this.isExplosive = skipCallbacks;
		this.isPersistent = isAERTrap;
		this.targetType = proximityCheck;
		this.range = buildModeRange;
	}
}
