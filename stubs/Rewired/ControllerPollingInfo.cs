// Stand-in for Rewired's ControllerPollingInfo: the result of polling a controller for the first pressed element.
namespace Rewired
{
    public struct ControllerPollingInfo
    {
        internal ControllerPollingInfo(bool success)
        {
            this.success = success;
        }

        public bool success { get; }
    }
}
