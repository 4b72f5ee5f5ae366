using Mothership;

internal sealed class PurchaseRequestData2
{
    private RobotShopTransactionType _transactionType;
    private uint _itemId;

    public PurchaseRequestData2()
    {
    }

    public PurchaseRequestData2(PurchaseRequestData2 other)
    {
        _transactionType = other._transactionType;
        _itemId = other._itemId;
    }

    public void SetTransactionType(RobotShopTransactionType transactionType)
    {
        _transactionType = transactionType;
    }

    public void SetItemId(uint itemId)
    {
        _itemId = itemId;
    }

    public RobotShopTransactionType GetRobotShopTransactionType()
    {
        return _transactionType;
    }

    public uint GetItemId()
    {
        return _itemId;
    }
}
