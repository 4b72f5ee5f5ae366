// Stand-in for the engine's Random: a seeded pseudo-random source for ranges, values and rotations.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _source = new System.Random(0);

        public static float value => (float)_source.NextDouble();

        public static float Range(float minInclusive, float maxInclusive)
        {
            return minInclusive + (float)_source.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            if (maxExclusive <= minInclusive)
            {
                return minInclusive;
            }
            return _source.Next(minInclusive, maxExclusive);
        }

        public static Quaternion rotation
        {
            get
            {
                float u1 = value;
                float u2 = value * 2f * MathF.PI;
                float u3 = value * 2f * MathF.PI;
                float a = MathF.Sqrt(1f - u1);
                float b = MathF.Sqrt(u1);
                return new Quaternion(a * MathF.Sin(u2), a * MathF.Cos(u2), b * MathF.Sin(u3), b * MathF.Cos(u3));
            }
        }
    }
}
