using Svelto.ServiceLayer;

internal interface MaintenanceModeCheckRequest : IAnswerOnComplete<StatusInfo>, IServiceRequest
{
}
