internal abstract class DataRecord
{
    public abstract ChannelKind Kind();
}
