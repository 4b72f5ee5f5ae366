/*
 * Starts with isLoaded false and an empty uint-to-uint map of cube totals.
 */
using System.Collections.Generic;

internal sealed class CubeTotalsCache
{
	public CubeTotalsCache()
	{
		this.isLoaded = false;
		this.cubeTotals = new Dictionary<uint, uint>();
	}

	public bool isLoaded;

	public Dictionary<uint, uint> cubeTotals;
}
