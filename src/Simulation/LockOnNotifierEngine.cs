using System;

namespace Simulation
{
    internal sealed class LockOnNotifierEngine
    {
        private Action<int, int, int, ItemCategory> _lockAlertChanged;

        public void AddLockAlertListener(Action<int, int, int, ItemCategory> listener)
        {
            _lockAlertChanged += listener;
        }

        public void RemoveLockAlertListener(Action<int, int, int, ItemCategory> listener)
        {
            _lockAlertChanged -= listener;
        }

        public void SetPlayerLockAlert(int targetId, int senderId, int lockState, Byte3 lockedCube, ItemCategory category)
        {
            if (_lockAlertChanged != null)
            {
                _lockAlertChanged(targetId, senderId, lockState, category);
            }
        }
    }
}
