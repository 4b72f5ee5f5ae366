using Svelto.ServiceLayer;

internal interface IOperationRequest : IServiceRequest<LabelInfo>, IAnswerOnComplete
{
}
