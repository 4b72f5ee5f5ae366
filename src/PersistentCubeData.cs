using System.Collections.Generic;

internal sealed class PersistentCubeData
{
    public CubeTypeID cubeType;
    public CubeCategory category;
    public uint cpuRating;
    public ItemDescriptor itemDescriptor;
    public bool isGoReused;
    public bool isBatchable;
    public bool isALeagueBadge;
    public readonly List<ConnectionPoint> connectionPoints = new List<ConnectionPoint>();
}
