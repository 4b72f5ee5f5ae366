using Mothership.Garage.Thumbnail;
using UnityEngine;

internal sealed class SaveThumbnailData
{
    public string itemId;
    public Texture2D texture;
    public ThumbnailType thumbnailType;
}
