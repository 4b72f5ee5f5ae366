using System;

internal abstract partial class ChatPresenterBase
{
    protected virtual void __nc90f2270e8b7af0dc8440948(object sender, EventArgs e)
    {
        connection.OnConnectionChanged().Remove(new EventHandler(__nc90f2270e8b7af0dc8440948));
        OnConnected();
    }
}
