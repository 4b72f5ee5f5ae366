using System;
using Mothership;

internal sealed class PendingTransaction
{
    private readonly RobotShopTransactionType _transactionType;
    private readonly RobotShopItem _shopItem;
    private readonly DateTime _requestedAt;

    public PendingTransaction(RobotShopTransactionType transactionType, RobotShopItem shopItem, DateTime requestedAt)
    {
        _transactionType = transactionType;
        _shopItem = shopItem;
        _requestedAt = requestedAt;
    }

    public RobotShopTransactionType GetTransactionType()
    {
        return _transactionType;
    }

    public RobotShopItem GetShopItem()
    {
        return _shopItem;
    }
}
