/*
 * List of AiSettings entries with a Capacity field that defaults to 20 and is not enforced here.
 */
using System.Collections.Generic;

internal sealed class EntryBuffer
{
	public int Capacity = 20;

	public List<AiSettings> Entries = new List<AiSettings>();
}
