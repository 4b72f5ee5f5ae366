public struct ObjectPoolDebugStructure<T>
{
	public readonly T poolKey;
	public readonly int objectsInPool;

	public ObjectPoolDebugStructure(T poolKey, int objectsInPool)
	{
		this.poolKey = poolKey;
		this.objectsInPool = objectsInPool;
	}
}
