internal sealed class TimeScaleController
{
    private ConnectionConfig _connection;

    public void SetConnection(ConnectionConfig connection)
    {
        _connection = connection;
    }

    public ConnectionConfig GetOrCreateConnection()
    {
        if (_connection == null)
        {
            _connection = SharedContext.GetInstance().GetItems() as ConnectionConfig ?? new ChatPeer();
        }
        return _connection;
    }
}
