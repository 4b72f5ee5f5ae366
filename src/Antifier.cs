internal sealed class Antifier
{
    private static Antifier _instance;

    private bool _connected;

    public static Antifier GetInstance()
    {
        if (_instance == null)
        {
            _instance = new Antifier();
        }
        return _instance;
    }

    public void SetConnected(bool connected)
    {
        _connected = connected;
    }

    public bool IsConnected()
    {
        return _connected;
    }
}
