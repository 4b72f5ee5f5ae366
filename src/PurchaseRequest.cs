using Svelto.ServiceLayer;

internal interface PurchaseRequest : IServiceRequest<PurchaseRequestData2>, IAnswerOnComplete<RobotShopTransactionResult>
{
}
