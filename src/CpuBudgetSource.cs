/*
 * Adds and removes listeners that receive either a pair of uint values or a single uint.
 */
using System;

internal interface CpuBudgetSource
{
    void AddUintPairListener(Action<uint, uint> listener);
    void AddUintListener(Action<uint> listener);
    void RemoveUintPairListener(Action<uint, uint> listener);
    void RemoveUintListener(Action<uint> listener);
}
