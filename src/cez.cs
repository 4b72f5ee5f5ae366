using Svelto.ServiceLayer;

internal interface cez : IServiceRequest<string>, IAnswerOnComplete<TaggedAsset>
{
}
