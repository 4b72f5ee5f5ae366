using Svelto.ServiceLayer;

internal interface bgf : IAnswerOnComplete<LobbyServiceLayer.QuitterInfo>, IServiceRequest
{
}
