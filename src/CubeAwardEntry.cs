/// <summary>
/// Holds an amount together with a cube type id, both set by the constructor and publicly writable.
/// </summary>
internal sealed class CubeAwardEntry
{
	public CubeAwardEntry(int amount, uint cubeTypeId)
	{
		this.Amount = amount;
		this.CubeTypeId = cubeTypeId;
	}

	public int Amount;

	public uint CubeTypeId;
}
