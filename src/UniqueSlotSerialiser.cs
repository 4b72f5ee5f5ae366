/// <summary>
/// Contract to serialise into a message writer and deserialise from a reader.
/// </summary>
public interface UniqueSlotSerialiser
{
	//-- Methods
	void Serialise (SimpleMessageWriter writer);
	void DeSerialise(SimpleMessageReader reader);    
}
