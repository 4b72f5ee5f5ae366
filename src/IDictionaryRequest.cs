using Svelto.ServiceLayer;

internal interface IDictionaryRequest : IAnswerOnComplete<BalanceRecord>, IServiceRequest<System.Collections.Generic.Dictionary<uint, uint>>
{
}
