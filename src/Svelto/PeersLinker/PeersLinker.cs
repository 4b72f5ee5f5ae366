using System;

namespace Svelto.PeersLinker
{
    public static class PeersLinker
    {
        public delegate void NotificationDelegate(Type notificationType);
    }
}
