internal sealed class SerializerBinary
{
    private readonly SerializerSettings _settings;

    public SerializerBinary(SerializerSettings settings)
    {
        _settings = settings;
    }
}
