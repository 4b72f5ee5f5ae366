/// <summary>
/// A plain pair of a slot identifier and a uint generation field, with no behaviour.
/// </summary>
internal sealed class SlotReference
{
	public UniqueSlotIdentifier slot;

	public uint generation;
}
