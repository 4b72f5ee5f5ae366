using Svelto.ServiceLayer;

internal interface IShop : IServiceRequestFactory
{
}
