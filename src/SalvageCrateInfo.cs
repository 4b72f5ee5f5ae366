/*
 * Value type grouping a salvage crate's game object data, its slot index and a list of uint
 * contents; copies of the struct share the same Contents list.
 */
using System.Collections.Generic;

internal struct SalvageCrateInfo
{
	public SalvageCrateInfo(Mothership.SalvageCrateGameObjectData crateData, int slotIndex, List<uint> contents)
	{
		this.SlotIndex = slotIndex;
		this.CrateData = crateData;
		this.Contents = contents;
	}

	internal int SlotIndex;

	internal Mothership.SalvageCrateGameObjectData CrateData;

	internal List<uint> Contents;
}
