using Svelto.ServiceLayer;

internal interface IRewardSource : IServiceRequestFactory
{
}
