using Svelto.ServiceLayer;

internal interface RepairDataRequest : IAnswerOnComplete<RepairDataAnswer>, IServiceRequest
{
}
