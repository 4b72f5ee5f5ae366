internal sealed class SaveScreenshotRequest : global::Svelto.ServiceLayer.IServiceRequest<global::SaveThumbnailData>, global::SaveThumbnailCommand
{
	private global::SaveThumbnailData data;

	public void Inject(global::SaveThumbnailData request)
	{
		this.data = request;
	}

	public void Execute()
	{
		if (!global::System.IO.Directory.Exists(global::FileStorage.qhq()))
		{
			global::System.IO.Directory.CreateDirectory(global::FileStorage.qhq());
		}
		global::ClientCache.textureCache.Add(this.data.tog, this.data.tof);
		string path = global::FileStorage.qhr(global::StringResolver.ResolveString(1518581033) + this.data.tog);
		global::System.IO.File.WriteAllBytes(path, this.data.tof.EncodeToPNG());
	}
}
