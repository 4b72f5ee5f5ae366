using Svelto.ServiceLayer;

internal interface bbt : IServiceRequest
{
}
