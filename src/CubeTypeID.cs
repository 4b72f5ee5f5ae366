using System;

public struct CubeTypeID : IEquatable<CubeTypeID>
{
    private readonly uint _id;

    public CubeTypeID(uint id)
    {
        _id = id;
    }

    public uint ID
    {
        get { return _id; }
    }

    public static explicit operator CubeTypeID(uint id)
    {
        return new CubeTypeID(id);
    }

    public bool Equals(CubeTypeID other)
    {
        return _id == other._id;
    }

    public override bool Equals(object obj)
    {
        return obj is CubeTypeID && Equals((CubeTypeID)obj);
    }

    public override int GetHashCode()
    {
        return (int)_id;
    }
}
