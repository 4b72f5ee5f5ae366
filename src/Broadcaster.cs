/*
 * Keeps a multicast list of AvatarChangedArgs handlers. Adding and removing handlers lock the
 * instance, and Notify calls every handler in subscription order.
 */
using System;

internal sealed class Broadcaster
{
    Action<AvatarChangedArgs> onSuccesses;

    public Broadcaster()
    {
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void AddListener(Action<AvatarChangedArgs> o)
    {
        onSuccesses += o;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void RemoveListener(Action<AvatarChangedArgs> o)
    {
        onSuccesses -= o;
    }

    public void Notify(AvatarChangedArgs args)
    {
        // Copying the delegate to a local first means a concurrent RemoveListener cannot clear the
        // field between the null check and the call.
        var handler = onSuccesses;
        if (handler != null)
        {
            handler(args);
        }
    }
}
