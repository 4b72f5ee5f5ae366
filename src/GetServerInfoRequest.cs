using Svelto.ServiceLayer;

internal interface GetServerInfoRequest : IServiceRequest, IAnswerOnComplete<ServerInfoResponse>
{
}
