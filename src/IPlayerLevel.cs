/*
 * Contract for reading a player's level as a uint. It has subscribe and unsubscribe pairs for
 * level changes and for changes after loading.
 */
using System;

public interface IPlayerLevel
{
    void SetPlayerLevelAfterLoad(uint level);
    void OnPlayerLevelChanged(Action<uint> callback);
    void UnregisterOnPlayerLevelChanged(Action<uint> callback);
    void OnPlayerLevelChangedAfterLoading(Action<uint> callback);
    void UnregisterOnPlayerLevelChangedAfterLoading(Action<uint> callback);
    uint GetPlayerLevel();
}
