using System;

internal abstract class NonWritableNodeBase : CopyableBase
{
	protected NonWritableNodeBase()
	{
	}

	public override object GetValue3()
	{
		throw new InvalidOperationException();
	}

	public override void SetValue2(object value)
	{
		throw new InvalidOperationException();
	}

	public override bool IsReadOnly()
	{
		return true;
	}
}
