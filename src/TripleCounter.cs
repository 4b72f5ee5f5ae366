/// <summary>
/// Plain holder of three public integer fields, with no behaviour.
/// </summary>
internal sealed class TripleCounter
{
	public int First;

	public int Second;

	public int Third;
}
