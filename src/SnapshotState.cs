/*
 * Node value holding a reference to another CopyableBase snapshot. CopyFrom accepts only sources
 * whose kind is Snapshot, and Clone makes a new node with the same snapshot reference and declared
 * type.
 */
using System;

internal sealed class SnapshotState : NonWritableNodeBase
{
	private CopyableBase _snapshot;

	public CopyableBase GetSnapshot()
	{
		return this._snapshot;
	}

	public void SetSnapshot(CopyableBase snapshot)
	{
		this._snapshot = snapshot;
	}

	public override DataType GetKind()
	{
		return DataType.Snapshot;
	}

	public override CopyableBase CopyFrom(CopyableBase source)
	{
		// The declared type is copied before the kind check, so a rejected source still changes
		// it.
		SetDeclaredType(source.GetDeclaredType());
		DataType kind = source.GetKind();
		if (kind == DataType.Snapshot)
		{
			SetSnapshot(((SnapshotState)source).GetSnapshot());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override CopyableBase Clone()
	{
		SnapshotState copy = new SnapshotState();
		copy.SetSnapshot(GetSnapshot());
		copy.SetDeclaredType(GetDeclaredType());
		return copy;
	}
}
