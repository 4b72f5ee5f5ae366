using Svelto.ServiceLayer;

internal interface IOperationRequest2 : IServiceRequest
{
}
