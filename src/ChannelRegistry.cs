/*
 * Maps chunk IDs to their history buffers. Register throws ArgumentException on a chunk ID that is
 * already present, Get throws KeyNotFoundException for an unknown one, and Unregister ignores
 * unknown IDs.
 */
using System.Collections.Generic;

internal sealed class ChannelRegistry
{
	private Dictionary<int, PlayerHistoryBuffer<RigidbodyHistoryFrame>> mBeamsToUpdatePerChunk = new Dictionary<int, PlayerHistoryBuffer<RigidbodyHistoryFrame>>();

	public void Register(int chunkID, PlayerHistoryBuffer<RigidbodyHistoryFrame> beamsToUpdate)
	{
		this.mBeamsToUpdatePerChunk.Add(chunkID, beamsToUpdate);
	}

	public void Unregister(int chunkID)
	{
		this.mBeamsToUpdatePerChunk.Remove(chunkID);
	}

	public PlayerHistoryBuffer<RigidbodyHistoryFrame> Get(int chunkID)
	{
		return this.mBeamsToUpdatePerChunk[chunkID];
	}
}
