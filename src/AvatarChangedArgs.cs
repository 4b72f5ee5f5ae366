using System.Collections.Generic;
using Svelto.DataStructures;

internal sealed class AvatarChangedArgs
{
    public readonly Dictionary<string, MachineData> players;
    public readonly GroupServiceResponse group;
    public readonly ReadOnlyDictionary<string, AvatarInfo> avatars;

    public AvatarChangedArgs(Dictionary<string, MachineData> players, GroupServiceResponse group, ReadOnlyDictionary<string, AvatarInfo> avatars)
    {
        this.players = players;
        this.group = group;
        this.avatars = avatars;
    }
}
