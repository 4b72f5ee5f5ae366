using Svelto.ServiceLayer;

internal interface IGameModeRequest : IServiceRequest, IAnswerOnComplete<GroupServiceResponse>
{
}
