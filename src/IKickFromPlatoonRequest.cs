using Svelto.ServiceLayer;

internal interface IKickFromPlatoonRequest : IServiceRequest<string>, IAnswerOnComplete<ItemGroup2>
{
}
