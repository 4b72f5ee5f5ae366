internal struct CubePlacementFlags
{
    private readonly bool _mirrorGhostOnly;
    private readonly bool _hasFace;
    private readonly bool _blocked;
    private readonly bool _overlapsCubes;
    private readonly bool _overlapsMirrorGhost;

    public CubePlacementFlags(bool mirrorGhostOnly, bool hasFace, bool overlapsCubes, bool overlapsMirrorGhost)
    {
        _mirrorGhostOnly = mirrorGhostOnly;
        _hasFace = hasFace;
        _overlapsCubes = overlapsCubes;
        _overlapsMirrorGhost = overlapsMirrorGhost;
        _blocked = overlapsCubes || overlapsMirrorGhost;
    }

    public bool IsMirrorGhostOnly()
    {
        return _mirrorGhostOnly;
    }

    public bool HasFace()
    {
        return _hasFace;
    }

    public bool IsPlacementBlocked()
    {
        return _blocked;
    }

    public bool OverlapsCubes()
    {
        return _overlapsCubes;
    }

    public bool OverlapsMirrorGhost()
    {
        return _overlapsMirrorGhost;
    }
}
