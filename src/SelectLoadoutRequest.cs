using Svelto.ServiceLayer;

internal interface SelectLoadoutRequest : IServiceRequest<uint>
{
}
