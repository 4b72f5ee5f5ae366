using Mothership;

internal sealed class RobotShopTransactionResult
{
    public readonly RobotShopTransactionType transactionType;

    public RobotShopTransactionResult(RobotShopTransactionType transactionType)
    {
        this.transactionType = transactionType;
    }
}
