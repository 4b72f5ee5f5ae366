using Svelto.ServiceLayer;

internal interface IPeerOperationRequest : IServiceRequest
{
}
