internal static class ChatConnectionHolder
{
    private static ConnectionConfig _connection;

    public static void StoreConnection(ConnectionConfig connection)
    {
        _connection = connection;
    }

    public static ConnectionConfig GetConnection()
    {
        return _connection;
    }
}
