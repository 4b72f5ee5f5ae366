/*
 * Plain data holder for a list of garage slots, a cube count and slot ids.
 */
using Svelto.DataStructures;

internal sealed class GarageSnapshot
{
	public FasterList<GarageSlotDependency> Slots;

	public uint CubeCount;

	public FasterList<int> SlotIds;
}
