internal struct azp
{
    private readonly bool _mirrorGhostOnly;
    private readonly bool _hasFace;
    private readonly bool _blocked;
    private readonly bool _overlapsCubes;
    private readonly bool _overlapsMirrorGhost;

    public azp(bool mirrorGhostOnly, bool hasFace, bool overlapsCubes, bool overlapsMirrorGhost)
    {
        _mirrorGhostOnly = mirrorGhostOnly;
        _hasFace = hasFace;
        _overlapsCubes = overlapsCubes;
        _overlapsMirrorGhost = overlapsMirrorGhost;
        _blocked = overlapsCubes || overlapsMirrorGhost;
    }

    public bool __n990369ee14ca7ec2209394cc()
    {
        return _mirrorGhostOnly;
    }

    public bool __n7a4134069023673e66f09898()
    {
        return _hasFace;
    }

    public bool __n23e3bf364f6449a46b2e79df()
    {
        return _blocked;
    }

    public bool __nb42cc2bdc613d421a915c150()
    {
        return _overlapsCubes;
    }

    public bool __nddcbdd96b270f74d1a1ae677()
    {
        return _overlapsMirrorGhost;
    }
}
