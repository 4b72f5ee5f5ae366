using System;

internal struct Int3 : IEquatable<Int3>
{
    public int x;
    public int y;
    public int z;

    public static readonly Int3 zero = new Int3(0, 0, 0);
    public static readonly Int3 one = new Int3(1, 1, 1);

    public Int3(int x, int y, int z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public static Int3 operator *(Int3 a, int factor)
    {
        return new Int3(a.x * factor, a.y * factor, a.z * factor);
    }

    public static explicit operator Byte3(Int3 a)
    {
        return new Byte3((byte)a.x, (byte)a.y, (byte)a.z);
    }

    public static bool operator ==(Int3 a, Int3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Int3 a, Int3 b)
    {
        return !(a == b);
    }

    public bool Equals(Int3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is Int3 && this == (Int3)obj;
    }

    public override int GetHashCode()
    {
        return x ^ (y << 10) ^ (z << 20);
    }
}
