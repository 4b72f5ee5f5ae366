using System;

internal interface IServiceHost
{
    void AddDisconnectedHandler(Action handler);
    void RemoveDisconnectedHandler(Action handler);
    void Close();
}
