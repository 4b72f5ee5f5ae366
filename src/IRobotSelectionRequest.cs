using Svelto.ServiceLayer;

internal interface IRobotSelectionRequest : IServiceRequest<AimState>, IAnswerOnComplete
{
}
