using Svelto.ServiceLayer;

internal interface IRefreshPlatoonRequest : IServiceRequest, IAnswerOnComplete<ItemGroup2>
{
}
