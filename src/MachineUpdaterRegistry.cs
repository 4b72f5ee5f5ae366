/*
 * Maps entity IDs to machine updaters, with at most one updater per ID.
 */
using System.Collections.Generic;

sealed class MachineUpdaterRegistry
{
    System.Collections.Generic.Dictionary<int, IMachineUpdater> machineUpdaters = new System.Collections.Generic.Dictionary<int, IMachineUpdater>();
    
    public bool HasUpdater(int entityID)
    {
        return machineUpdaters.ContainsKey(entityID);
    }
    
    /// <summary>
    /// Adds the updater for a new ID or replaces the existing one.
    /// </summary>
    public void SetUpdater(int entityID, IMachineUpdater machineUpdater)
    {
        if (!machineUpdaters.ContainsKey(entityID))
        {
            machineUpdaters.Add(entityID, machineUpdater);
        }
        else
        {
            machineUpdaters[entityID] = machineUpdater;
        }
    }
    
    /// <summary>
    /// Removing an unknown ID does nothing.
    /// </summary>
    public void RemoveUpdater(int entityID)
    {
        if (machineUpdaters.ContainsKey(entityID))
        {
            machineUpdaters.Remove(entityID);
        }
    }
    
    /// <summary>
    /// Returns null when no updater is registered for the ID.
    /// </summary>
    public IMachineUpdater GetUpdater(int entityID)
    {
        if (machineUpdaters.ContainsKey(entityID))
        {
            return machineUpdaters[entityID];
        }
        return null;
    }
}
