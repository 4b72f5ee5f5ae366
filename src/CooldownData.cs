/*
 * Holds optional counts and an index, with duration and end time defaulting to their maximum
 * values.
 */
using System;

internal sealed class CooldownData
{
    public int? currentCount;
    public int? maxCount;
    public int? cooldownIndex;
    public TimeSpan duration = TimeSpan.MaxValue;
    public DateTime endTime = DateTime.MaxValue;
}
