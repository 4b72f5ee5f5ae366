/*
 * Adds and removes listeners that receive either a pair of uint values or a single uint.
 */
using System;

internal interface CpuBudgetSource
{
    void AddCpuRangeListener(Action<uint, uint> listener);
    void AddCpuRatingListener(Action<uint> listener);
    void RemoveCpuRangeListener(Action<uint, uint> listener);
    void RemoveCpuRatingListener(Action<uint> listener);
}
