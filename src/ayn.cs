using Svelto.ServiceLayer;

internal interface ayn : IServiceRequest
{
}
