/*
 * Plain mutable state: all four flags start false, source starts as the default ColliderShape, and
 * bounds starts as a zero-size box at the origin.
 */
using UnityEngine;

internal sealed class ViewState
{
	public ViewState()
	{
		this.isActive = false;
		this.isVisible = false;
		this.isLocked = false;
		this.isDirty = false;
		this.source = default(ColliderShape);
		this.bounds = new Bounds(Vector3.zero, Vector3.zero);
	}

	public bool isActive;

	public bool isVisible;

	public bool isLocked;

	public bool isDirty;

	public ColliderShape source;

	public Bounds bounds;
}
