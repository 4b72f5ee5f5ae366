using Svelto.ServiceLayer;

internal interface IRequestMarker3 : IAnswerOnComplete<RequestResult>, IServiceRequest<string>
{
}
