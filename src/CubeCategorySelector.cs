/// <summary>
/// Holds the selected cube category, starting at Chassis, and passes each new selection to Changed.
/// </summary>
internal sealed class CubeCategorySelector {
	/* Fields */
	public System.Action<CubeCategory> Changed;

	public CubeCategory Current = CubeCategory.Chassis;

	/* Methods */
	public void Select( CubeCategory category ) {
		Current = category;
		Changed( category );
	}
}
