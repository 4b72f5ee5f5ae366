// Stand-in for Rewired's ControllerStatusChangedEventArgs: the argument of a controller connected or disconnected event (none happens here: no game pad is ever connected).
using System;

namespace Rewired
{
    public sealed class ControllerStatusChangedEventArgs : EventArgs
    {
        private ControllerStatusChangedEventArgs()
        {
        }
    }
}
