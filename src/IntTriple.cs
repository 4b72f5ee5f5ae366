/// <summary>
/// Holds three public integer fields and has no behaviour of its own.
/// </summary>
internal sealed class IntTriple
{
	public int FirstValue;
	public int SecondValue;
	public int ThirdValue;
}
