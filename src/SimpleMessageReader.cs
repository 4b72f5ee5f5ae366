/// <summary>
/// Reader contract with a single method that returns one uint.
/// </summary>
public interface SimpleMessageReader
{
	uint ReadUInt ();
}
