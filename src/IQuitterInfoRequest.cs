using Svelto.ServiceLayer;

internal interface IQuitterInfoRequest : IAnswerOnComplete<LobbyServiceLayer.QuitterInfo>, IServiceRequest
{
}
