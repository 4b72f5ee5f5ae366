internal sealed class SerializerSettings
{
}
