internal sealed class LocalSaveHintFlagsRequest : SaveHintFlagsRequest
{
    private byte[] _flags;

    public void Inject(byte[] flags)
    {
        _flags = flags;
    }

    public void Execute()
    {
        HintFlagsStore.Save(_flags ?? new byte[0]);
    }
}
