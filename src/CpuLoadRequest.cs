using Svelto.ServiceLayer;

internal interface CpuLoadRequest : IAnswerOnComplete, IServiceRequest<int>
{
}
