/// <summary>
/// Writer contract with a single method that takes one uint.
/// </summary>
public interface SimpleMessageWriter
{
	void WriteUInt (uint value);
}
