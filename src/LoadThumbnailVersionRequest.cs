using Svelto.ServiceLayer;

internal interface LoadThumbnailVersionRequest : IServiceRequest<ThumbnailVersionParameters>, IAnswerOnComplete<uint>
{
}
