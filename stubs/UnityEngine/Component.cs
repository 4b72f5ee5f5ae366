// Stand-in for the engine's Component: something attached to a GameObject, reaching its transform, tag and sibling components.
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;

        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return ReferenceEquals(_gameObject, null) ? null : _gameObject.transform; }
        }

        public override string name
        {
            get { return ReferenceEquals(_gameObject, null) ? base.name : _gameObject.name; }
            set
            {
                if (ReferenceEquals(_gameObject, null))
                {
                    base.name = value;
                }
                else
                {
                    _gameObject.name = value;
                }
            }
        }

        public string tag
        {
            get { return _gameObject.tag; }
            set { _gameObject.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return _gameObject.tag == tag;
        }

        internal void Attach(GameObject owner)
        {
            _gameObject = owner;
        }

        internal virtual void OnRegister()
        {
        }

        internal virtual void OnUnregister()
        {
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return _gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }
}
