internal static class awq
{
    private static ConnectionConfig _connection;

    public static void suc(ConnectionConfig connection)
    {
        _connection = connection;
    }

    public static ConnectionConfig GetConnection()
    {
        return _connection;
    }
}
