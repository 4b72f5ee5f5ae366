using System;

internal sealed class UniqueSlotIdentifier : IEquatable<UniqueSlotIdentifier>
{
    private readonly Guid _id;

    public UniqueSlotIdentifier(Guid id)
    {
        _id = id;
    }

    public UniqueSlotIdentifier(string id)
    {
        _id = new Guid(id);
    }

    public UniqueSlotIdentifier(UniqueSlotIdentifier other)
    {
        _id = other._id;
    }

    public bool Equals(UniqueSlotIdentifier other)
    {
        return other != null && _id == other._id;
    }

    public override bool Equals(object obj)
    {
        return Equals(obj as UniqueSlotIdentifier);
    }

    public override int GetHashCode()
    {
        return _id.GetHashCode();
    }

    public override string ToString()
    {
        return _id.ToString("N");
    }
}
