using Svelto.ServiceLayer;

internal interface ServerRequest : IAnswerOnComplete<ServerResponse>, IServiceRequest<RequestData>
{
}
