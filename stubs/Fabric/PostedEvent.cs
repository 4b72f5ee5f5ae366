// Stand-in for a record of one Fabric event post: the event's name, its action, its parameter and the object it was posted for.
using UnityEngine;

namespace Fabric
{
    public sealed class PostedEvent
    {
        public PostedEvent(string eventName, EventAction action, object parameter, GameObject parentGameObject, float time)
        {
            EventName = eventName;
            Action = action;
            Parameter = parameter;
            ParentGameObject = parentGameObject;
            Time = time;
        }

        public string EventName { get; }

        public EventAction Action { get; }

        public object Parameter { get; }

        public GameObject ParentGameObject { get; }

        public float Time { get; }
    }
}
