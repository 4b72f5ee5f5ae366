using System.Collections.Generic;

internal struct TargetTypeComparer : IEqualityComparer<TargetType>
{
    public bool Equals(TargetType x, TargetType y)
    {
        return x == y;
    }

    public int GetHashCode(TargetType targetType)
    {
        return (int)targetType;
    }
}
