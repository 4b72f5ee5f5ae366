/*
 * Registers signal listeners and effects-pool listeners, but only signal listeners can be removed.
 */
using System;

internal interface CoordinatorBase
{
    void AddReadyListener(Action listener);
    void RemoveReadyListener(Action listener);
    void SetLocalPlayerReadyListener(Action<IEffectsPool> listener);
}
