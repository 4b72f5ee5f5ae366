/*
 * Reference wrapper around a Unity Bounds, starting with zero center and size.
 */
using UnityEngine;

internal sealed class BoundsHolder
{
	public Bounds Bounds;

	public BoundsHolder()
	{
		this.Bounds = default(Bounds);
	}
}
