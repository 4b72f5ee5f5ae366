/// <summary>
/// Pairs an ItemGroup2 with its array of tag strings, both held in readonly fields.
/// </summary>
internal struct TaggedAsset
{
	public readonly ItemGroup2 group;

	public readonly string[] tags;

	public TaggedAsset(ItemGroup2 group, string[] tags)
	{
		this.group = group;
		this.tags = tags;
	}
}
