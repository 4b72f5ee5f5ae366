/*
 * Peer that returns the ICommand to run for a given notification Type.
 */
using System;
using Svelto.Command;

namespace Svelto.PeersLinker
{
    public interface IPeerListener : IPeer
    {
        ICommand CommandExecutedOnNotification(Type notificationType);
    }
}
