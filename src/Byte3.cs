using System;
using UnityEngine;

public struct Byte3 : IEquatable<Byte3>
{
    public byte x;
    public byte y;
    public byte z;

    public Byte3(byte x, byte y, byte z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Byte3(Vector3 position)
    {
        x = (byte)Mathf.RoundToInt(position.x);
        y = (byte)Mathf.RoundToInt(position.y);
        z = (byte)Mathf.RoundToInt(position.z);
    }

    public Vector3 ToVector3()
    {
        return new Vector3(x, y, z);
    }

    public static uint GridKey(byte x, byte y, byte z)
    {
        return (uint)(x | (y << 8) | (z << 16));
    }

    public static Byte3 KeyGrid(uint key)
    {
        return new Byte3((byte)(key & 0xFF), (byte)((key >> 8) & 0xFF), (byte)((key >> 16) & 0xFF));
    }

    public static Byte3 operator +(Byte3 a, Byte3 b)
    {
        return new Byte3((byte)(a.x + b.x), (byte)(a.y + b.y), (byte)(a.z + b.z));
    }

    public static bool operator ==(Byte3 a, Byte3 b)
    {
        return a.x == b.x && a.y == b.y && a.z == b.z;
    }

    public static bool operator !=(Byte3 a, Byte3 b)
    {
        return !(a == b);
    }

    public bool Equals(Byte3 other)
    {
        return this == other;
    }

    public override bool Equals(object obj)
    {
        return obj is Byte3 && this == (Byte3)obj;
    }

    public override int GetHashCode()
    {
        return (int)GridKey(x, y, z);
    }
}
