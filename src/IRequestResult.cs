using Svelto.ServiceLayer;

internal interface IRequestResult : IAnswerOnComplete<IndexArrayHolder>, IServiceRequest
{
}
