using Svelto.ServiceLayer;

internal interface ISetSelectedRobotRequest : IServiceRequest<st>, IAnswerOnComplete<st>
{
}
