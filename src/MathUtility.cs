using System;

internal sealed class MathUtility
{
    public static double Pow(double value, double exponent)
    {
        return Math.Pow(value, exponent);
    }
}
