using Mothership.Garage.Thumbnail;

internal sealed class ThumbnailRequest
{
    public string itemId;
    public ThumbnailType thumbnailType;
}
