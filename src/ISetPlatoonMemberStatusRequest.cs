using Svelto.ServiceLayer;

internal interface ISetPlatoonMemberStatusRequest : IServiceRequest<us>, IAnswerOnComplete<ItemGroup2>
{
}
