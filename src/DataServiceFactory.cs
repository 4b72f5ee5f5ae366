using Svelto.ServiceLayer;

internal interface DataServiceFactory : IServiceRequestFactory
{
}
