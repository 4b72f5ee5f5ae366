using System.Collections.Generic;
using Mothership;

internal sealed class RobotShopItem
{
    private readonly TransactionInfo _transactionInfo;
    private readonly uint _fullCost;
    private readonly uint _subsidisedCost;
    private readonly List<SunkCube> _sunkCostDetails;

    public RobotShopItem(TransactionInfo transactionInfo, uint fullCost, uint subsidisedCost, List<SunkCube> sunkCostDetails)
    {
        _transactionInfo = transactionInfo;
        _fullCost = fullCost;
        _subsidisedCost = subsidisedCost;
        _sunkCostDetails = sunkCostDetails;
    }

    public TransactionInfo GetTransactionInfo()
    {
        return _transactionInfo;
    }

    public uint GetFullCost()
    {
        return _fullCost;
    }

    public uint GetSubsidisedCost()
    {
        return _subsidisedCost;
    }

    public List<SunkCube> GetSunkCostDetails()
    {
        return _sunkCostDetails;
    }
}
