using Svelto.ServiceLayer;

internal interface SaveThumbnailCommand : IServiceRequest<SaveThumbnailData>
{
}
