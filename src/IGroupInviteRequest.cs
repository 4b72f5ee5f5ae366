using Svelto.ServiceLayer;

internal interface IGroupInviteRequest : IServiceRequest<cci>, IAnswerOnComplete<ItemGroup2>
{
}
