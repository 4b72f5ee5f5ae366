/*
 * Tracks counts per cube type as owned, reserved, available and capacity, and can set, add, remove
 * and reserve cubes. It notifies subscribers when counts change and holds the set of unlocked cube
 * ids, with its own change subscription.
 */
using System;
using System.Collections.Generic;

internal interface CubeConfig
{
    /// <summary>
    /// Subscribers receive a cube type and a count, and should be removed through the matching
    /// unsubscribe method.
    /// </summary>
    void SubscribeCubeCountChanged(Action<CubeTypeID, uint> onCountChanged);
    void UnsubscribeCubeCountChanged(Action<CubeTypeID, uint> onCountChanged);
    uint GetCubeOwned(CubeTypeID cubeId);
    uint GetCubeReserved(CubeTypeID cubeId);
    uint GetCubeAvailable(CubeTypeID cubeId);
    uint GetCubeCapacity(CubeTypeID cubeId);
    uint GetCubeExcess(CubeTypeID cubeId);
    void DecrementCubeReservation(CubeTypeID cubeId);
    void SetCompletionCallback(Action onComplete);
    void RefreshCubeCounts(Action onComplete);
    void SetCubeCount(CubeTypeID cubeId, uint count);
    void AddCubes(CubeTypeID cubeId, uint count);
    void RemoveCube(CubeTypeID cubeId);
    void ReserveCubes(CubeTypeID cubeId, uint count);
    void ClearCubeReservation(CubeTypeID cubeId);
    void ClearAllCubeReservations();
    bool IsCubeAvailable(CubeTypeID cubeId);
    /// <summary>
    /// Keys and values here are raw uint, not CubeTypeID.
    /// </summary>
    Dictionary<uint, uint> GetCubeCountTable();
    HashSet<uint> GetUnlockedCubeIds();
    void SetUnlockedCubeIds(HashSet<uint> cubeIds);
    void SubscribeUnlockChanges(Action onUnlockChanged);
}
