using Svelto.ServiceLayer;

internal interface IResetMachineStateRequest : IServiceRequest
{
}
