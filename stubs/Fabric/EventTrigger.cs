// Stand-in for Fabric's EventTrigger: a component naming the audio event that it posts, for its object, each time it is enabled.
using UnityEngine;

namespace Fabric
{
    public class EventTrigger : MonoBehaviour
    {
        public string _eventName;

        private void OnEnable()
        {
            if (!string.IsNullOrEmpty(_eventName))
            {
                EventManager.Instance.PostEvent(_eventName, EventAction.PlaySound, null, gameObject);
            }
        }
    }
}
