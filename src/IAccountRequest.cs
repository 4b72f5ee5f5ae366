using Svelto.ServiceLayer;

internal interface IAccountRequest : IAnswerOnComplete, IServiceRequest
{
}
