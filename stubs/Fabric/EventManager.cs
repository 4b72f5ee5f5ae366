// Stand-in for Fabric's EventManager: posting an audio event or setting its parameter records it in PostedEvents; no sound is played, so no event stays active.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class EventManager : FabricSingleton<EventManager>
    {
        private readonly List<PostedEvent> _postedEvents = new List<PostedEvent>();

        public List<PostedEvent> PostedEvents
        {
            get { return _postedEvents; }
        }

        public bool PostEvent(string eventName)
        {
            return PostEvent(eventName, EventAction.PlaySound, null, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction)
        {
            return PostEvent(eventName, eventAction, null, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction, object parameter)
        {
            return PostEvent(eventName, eventAction, parameter, null);
        }

        public bool PostEvent(string eventName, EventAction eventAction, object parameter, GameObject parentGameObject)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return false;
            }
            _postedEvents.Add(new PostedEvent(eventName, eventAction, parameter, parentGameObject, UnityEngine.Time.time));
            return true;
        }

        public bool SetParameter(string eventName, string parameterName, float value)
        {
            return SetParameter(eventName, parameterName, value, null);
        }

        public bool SetParameter(string eventName, string parameterName, float value, GameObject parentGameObject)
        {
            return PostEvent(eventName, EventAction.SetParameter, new KeyValuePair<string, float>(parameterName, value), parentGameObject);
        }

        public bool IsEventActive(string eventName, GameObject parentGameObject)
        {
            return false;
        }
    }
}
