/*
 * Pairs a Balance with upgrade levels keyed by uint; the constructor stores both as given.
 */
using System.Collections.Generic;

internal sealed class BalanceRecord
{
    public Balance Balance;
    public Dictionary<uint, uint> UpgradeLevels;

    public BalanceRecord(Balance balance, Dictionary<uint, uint> upgradeLevels)
    {
        Balance = balance;
        UpgradeLevels = upgradeLevels;
    }
}
