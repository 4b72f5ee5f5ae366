/*
 * Read-only node base: getting or setting the boxed value always throws InvalidOperationException,
 * and IsReadOnly returns true for callers to check first.
 */
using System;

internal abstract class NonWritableNodeBase : CopyableBase
{
	protected NonWritableNodeBase()
	{
	}

	public override object GetBoxedValue()
	{
		throw new InvalidOperationException();
	}

	public override void SetBoxedValue(object value)
	{
		throw new InvalidOperationException();
	}

	public override bool IsReadOnly()
	{
		return true;
	}
}
