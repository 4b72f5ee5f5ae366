// Stand-in for the engine's Behaviour: a component that can be enabled and disabled, with OnEnable and OnDisable run by the life cycle.
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                Lifecycle.OnEnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && !ReferenceEquals(gameObject, null) && gameObject.activeInHierarchy; }
        }

        internal void SetEnabledSilently(bool value)
        {
            _enabled = value;
        }
    }
}
