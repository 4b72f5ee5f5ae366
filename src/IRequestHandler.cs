using Svelto.ServiceLayer;

internal interface IRequestHandler : IAnswerOnComplete<int[]>, IServiceRequest
{
}
