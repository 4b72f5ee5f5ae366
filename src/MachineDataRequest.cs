using Svelto.ServiceLayer;

internal interface MachineDataRequest : IServiceRequest, IAnswerOnComplete<ServiceData>
{
}
