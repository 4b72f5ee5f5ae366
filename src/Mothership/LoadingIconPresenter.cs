using System.Collections.Generic;

namespace Mothership
{
    internal sealed class LoadingIconPresenter
    {
        private readonly List<string> _pendingReasons = new List<string>();

        public bool isLoading
        {
            get { return _pendingReasons.Count > 0; }
        }

        public string currentReason
        {
            get { return isLoading ? _pendingReasons[_pendingReasons.Count - 1] : null; }
        }

        public void NotifyLoading(string reason)
        {
            _pendingReasons.Add(reason);
        }

        public void NotifyLoadingDone()
        {
            if (_pendingReasons.Count > 0)
            {
                _pendingReasons.RemoveAt(_pendingReasons.Count - 1);
            }
        }
    }
}
