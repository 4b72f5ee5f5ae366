/// <summary>
/// Stores a texture in ClientCache.textureCache and also writes it as a PNG file. The file name is
/// a resolved prefix plus the item id, and the storage directory is created first when it does not
/// exist.
/// </summary>
internal sealed class SaveScreenshotRequest : global::Svelto.ServiceLayer.IServiceRequest<global::SaveThumbnailData>, global::SaveThumbnailCommand
{
	private global::SaveThumbnailData data;

	public void Inject(global::SaveThumbnailData request)
	{
		this.data = request;
	}

	public void Execute()
	{
		if (!global::System.IO.Directory.Exists(global::FileStorage.GetStorageDirectory()))
		{
			global::System.IO.Directory.CreateDirectory(global::FileStorage.GetStorageDirectory());
		}
		global::ClientCache.textureCache.Add(this.data.itemId, this.data.texture);
		string path = global::FileStorage.GetPath(global::StringResolver.ResolveString(1518581033) + this.data.itemId);
		// File.WriteAllBytes replaces any existing file at that path.
		global::System.IO.File.WriteAllBytes(path, this.data.texture.EncodeToPNG());
	}
}
