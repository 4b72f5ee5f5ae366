/*
 * Queries unlock state for cubes and special items; Refresh takes a completion callback.
 */
using System;

public interface IUnlockedItemsData
{
	event Action<bool> onUnlockedItemsLoaded;

	bool IsCubeUnlocked (CubeTypeID typeID);
	bool IsSpecialItemUnlocked (uint ID);
	void Refresh (Action onComplete);
}
