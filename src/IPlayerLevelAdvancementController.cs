/*
 * Contract that takes player XP as a uint and reports level progress as a float. Loaded and
 * changed callbacks each have a matching removal method.
 */
using System;

public interface IPlayerLevelAdvancementController
{
	void UpdatePlayerXP(uint XP);

	void OnPlayerLevelProgressLoaded(Action<float> onLoadedCallback);
	void OnPlayerLevelProgressChanged(Action<float> onLevelProgressChanged);
	void RemovePlayerLevelProgressLoaded(Action<float> onLoadedCallback);
	void RemovePlayerLevelProgressChanged(Action<float> onLevelProgressChanged);
}
