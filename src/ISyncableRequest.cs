using Svelto.ServiceLayer;

internal interface ISyncableRequest : IServiceRequest<RobotSummary>, IAnswerOnComplete
{
}
