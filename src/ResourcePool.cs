using System;
using System.Collections.Generic;

internal sealed class ResourcePool
{
    private readonly HashSet<string> _ignored = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    public void Ignore(string playerName)
    {
        _ignored.Add(playerName);
    }

    public void Unignore(string playerName)
    {
        _ignored.Remove(playerName);
    }

    public bool IsIgnored(string playerName)
    {
        return playerName != null && _ignored.Contains(playerName);
    }
}
