using System;

internal abstract partial class ChatPresenterBase
{
    protected virtual void OnReconnected(object sender, EventArgs e)
    {
        connection.OnConnectionChanged().Remove(new EventHandler(OnReconnected));
        OnConnected();
    }
}
