/// <summary>
/// Map visibility modes, with undefined last at value 2.
/// </summary>
public enum MMode
{
	ShowMap,
	HideMap,
	undefined
}
