using Svelto.ServiceLayer;

internal interface buf : IAnswerOnComplete, IServiceRequest
{
}
