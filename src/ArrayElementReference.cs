/// <summary>
/// Item that stands for one element of an array of any rank, addressed by an index vector; Create
/// reads that element and Apply writes a value back into it, so callers can treat the slot like a
/// variable.
/// </summary>
internal sealed class ArrayElementReference : ItemBase
{
	private System.Array _targetArray;

	private int[] _arrayIndex;

	public System.Array GetArray()
	{
		return this._targetArray;
	}

	public void SetArray(System.Array spawnPoints)
	{
		this._targetArray = spawnPoints;
	}

	public int[] GetIndices()
	{
		return this._arrayIndex;
	}

	public void SetIndices(int[] arrayIndex)
	{
		this._arrayIndex = arrayIndex;
	}

	/// <summary>
	/// Array.GetValue with an int[] works for any rank, but the number of indices must match the
	/// array's rank or it throws.
	/// </summary>
	public override object Create()
	{
		return this.GetArray().GetValue(this.GetIndices());
	}

	public override void Apply(object id)
	{
		this.GetArray().SetValue(id, this.GetIndices());
	}

	/// <summary>
	/// The clone holds the same array and the same index array object, so it addresses the same
	/// slot as this one.
	/// </summary>
	public override CopyableBase Clone()
	{
		ArrayElementReference spawnPointHandler = new ArrayElementReference();
		spawnPointHandler.SetArray(this.GetArray());
		spawnPointHandler.SetIndices(this.GetIndices());
		spawnPointHandler.SetItemType(this.GetItemType());
		spawnPointHandler.SetDeclaredType(this.GetDeclaredType());
		return spawnPointHandler;
	}

	public override DataType GetKind()
	{
		return DataType.ArrayElement;
	}

	public override CopyableBase CopyFrom(CopyableBase original)
	{
		// The declared type is copied before the kind check, so it is already overwritten when a
		// source of another kind throws below.
		this.SetDeclaredType(original.GetDeclaredType());
		switch (original.GetKind())
		{
		case DataType.ArrayElement:
		{
			ArrayElementReference spawnPointHandler = (ArrayElementReference)original;
			this.SetArray(spawnPointHandler.GetArray());
			this.SetIndices(spawnPointHandler.GetIndices());
			this.SetItemType(spawnPointHandler.GetItemType());
			break;
		}
		default:
			throw new System.ArgumentOutOfRangeException();
		}
		return this;
	}

	public override bool IsSameAs(ItemBase other)
	{
		ArrayElementReference spawnPointHandler = (ArrayElementReference)other;
		// The array must be the same instance, while the indices only need equal contents; the
		// cast throws if other is a different item class.
		return this.GetArray() == spawnPointHandler.GetArray() && ArrayComparer.ArraysEqual(this.GetIndices(), spawnPointHandler.GetIndices());
	}
}
