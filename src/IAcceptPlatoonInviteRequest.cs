using Svelto.ServiceLayer;

internal interface IAcceptPlatoonInviteRequest : IServiceRequest<string>, IAnswerOnComplete<TaggedAsset>
{
}
