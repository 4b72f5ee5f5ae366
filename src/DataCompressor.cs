using System;
using UnityEngine;

internal static class DataCompressor
{
    public enum CompressionType
    {
        MachinePosition,
        MachineRotation,
        FireMissRange,
        NormalRange,
        MachineMaxSizeWorldSpace
    }

    public struct V3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    public struct Q3Compressed
    {
        public short x;
        public short y;
        public short z;
    }

    private static float Range(CompressionType type)
    {
        switch (type)
        {
            case CompressionType.MachinePosition:
            case CompressionType.FireMissRange:
                return 2048f;
            case CompressionType.MachineRotation:
                return 180f;
            case CompressionType.NormalRange:
                return 1f;
            case CompressionType.MachineMaxSizeWorldSpace:
                return 128f;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    public static short CompressFloat(float value, CompressionType type)
    {
        float range = Range(type);
        float clamped = Math.Max(-range, Math.Min(range, value));
        return (short)Math.Round(clamped / range * short.MaxValue);
    }

    public static float DecompressFloat(short value, CompressionType type)
    {
        return value * Range(type) / short.MaxValue;
    }

    public static byte CompressFloatAsByte(float value, CompressionType type)
    {
        float range = Range(type);
        float clamped = Math.Max(-range, Math.Min(range, value));
        return (byte)Math.Round((clamped + range) / (2f * range) * byte.MaxValue);
    }

    public static float DecompressFloatAsByte(byte value, CompressionType type)
    {
        float range = Range(type);
        return value * 2f * range / byte.MaxValue - range;
    }

    public static V3Compressed CompressVector3(Vector3 value, CompressionType type)
    {
        V3Compressed compressed = new V3Compressed();
        compressed.x = CompressFloat(value.x, type);
        compressed.y = CompressFloat(value.y, type);
        compressed.z = CompressFloat(value.z, type);
        return compressed;
    }

    public static Vector3 DecompressVector3(V3Compressed value, CompressionType type)
    {
        return new Vector3(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    public static Q3Compressed CompressQuaternion(Quaternion value, CompressionType type)
    {
        Vector3 euler = value.eulerAngles;
        Q3Compressed compressed = new Q3Compressed();
        compressed.x = CompressFloat(SignedAngle(euler.x), type);
        compressed.y = CompressFloat(SignedAngle(euler.y), type);
        compressed.z = CompressFloat(SignedAngle(euler.z), type);
        return compressed;
    }

    public static Quaternion DecompressQuaternion(Q3Compressed value, CompressionType type)
    {
        return Quaternion.Euler(DecompressFloat(value.x, type), DecompressFloat(value.y, type), DecompressFloat(value.z, type));
    }

    private static float SignedAngle(float degrees)
    {
        float angle = degrees % 360f;
        if (angle > 180f)
        {
            angle -= 360f;
        }
        else if (angle <= -180f)
        {
            angle += 360f;
        }
        return angle;
    }
}
