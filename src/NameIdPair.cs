/// <summary>
/// Mutable pair of a name string and an unsigned id, both public fields.
/// </summary>
internal sealed class NameIdPair
{
	public string name;

	public uint id;

	public NameIdPair(string name, uint id)
	{
		this.name = name;
		this.id = id;
	}
}
