using Svelto.ServiceLayer;

internal interface IRequestMarker2 : IAnswerOnComplete<ClientConfig>, IServiceRequest
{
}
