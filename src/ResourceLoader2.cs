/// <summary>
/// Supplies binary serializers that share one settings object, and a per-thread cached manifest
/// resource stream.
/// </summary>
internal sealed class ResourceLoader2
{
	private static SerializerSettings _key;

	/// <summary>
	/// Thread-static: each thread loads and keeps its own stream, and repeat calls on a thread
	/// return that same Stream at its current position.
	/// </summary>
	[System.ThreadStaticAttribute]
	private static System.IO.Stream _encryptedStream;

	/// <summary>
	/// Synchronized puts the null check and creation under one lock, so concurrent first calls
	/// create a single settings object.
	/// </summary>
	[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
	public static SerializerBinary CreateStore()
	{
		if (ResourceLoader2._key != null)
		{
			return new SerializerBinary(ResourceLoader2._key);
		}
		ResourceLoader2._key = new SerializerSettings();
		return new SerializerBinary(ResourceLoader2._key);
	}

	public static System.IO.Stream GetResourceStream()
	{
		if (ResourceLoader2._encryptedStream != null)
		{
			return ResourceLoader2._encryptedStream;
		}
		ResourceLoader2._encryptedStream = typeof(ResourceLoader2).Assembly.GetManifestResourceStream("ec30f8ec856c433ba56c2b983b5bae3f");
		return ResourceLoader2._encryptedStream;
	}
}
