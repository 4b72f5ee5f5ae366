/*
 * Registers signal listeners and effects-pool listeners, but only signal listeners can be removed.
 */
using System;

internal interface CoordinatorBase
{
    void AddSignalListener(Action listener);
    void RemoveSignalListener(Action listener);
    void AddEffectsPoolListener(Action<IEffectsPool> listener);
}
