using System;
using System.Collections.Generic;

/// <summary>
/// These methods are so we can map xp spend to reward levels
/// </summary>
internal interface IPlayerLevelData
{
	void OnLevelDataLoaded(Action<IList<LevelUpData>> callback);
}
