using Svelto.ServiceLayer;

internal interface ConfirmRequest : IAnswerOnComplete<bool>, IServiceRequest
{
}
