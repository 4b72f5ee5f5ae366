/// <summary>
/// Plain data record holding a unit id, a label and a slot identifier.
/// </summary>
internal sealed class UnlockRecord
{
	public uint UnitId;

	public string Label;

	public UniqueSlotIdentifier Slot;
}
