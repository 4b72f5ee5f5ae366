internal sealed class AccessGate
{
    private bool _open = true;

    public bool IsOpen()
    {
        return _open;
    }
}
