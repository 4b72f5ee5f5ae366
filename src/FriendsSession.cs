using System;

internal interface FriendsSession : IResponseListener, MessageBus
{
    void AddConnectedListener(Action listener);

    void AddDisconnectedListener(Action listener);

    bool IsConnected();
}
