using System;

internal sealed class auj : IComparable<auj>, IComparable
{
    public enum auk
    {
        Invited,
        Ready,
        InQueue
    }

    public readonly string memberUserName;
    public readonly auk ryc;

    public auj(string name, auk status)
    {
        memberUserName = name;
        ryc = status;
    }

    public int CompareTo(auj other)
    {
        if (other == null)
        {
            return 1;
        }
        return string.Compare(memberUserName, other.memberUserName, StringComparison.OrdinalIgnoreCase);
    }

    int IComparable.CompareTo(object other)
    {
        return CompareTo(other as auj);
    }
}
