// Stand-in for Fabric's EventManager: posting an audio event or setting its parameter records it in PostedEvents; no sound is played, so no event stays active.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class EventManager : MonoBehaviour
    {
        private static EventManager _instance;

        private readonly List<PostedEvent> _postedEvents = new List<PostedEvent>();

        public static EventManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject holder = new GameObject("Fabric EventManager");
                    Object.DontDestroyOnLoad(holder);
                    _instance = holder.AddComponent<EventManager>();
                }
                return _instance;
            }
        }

        public List<PostedEvent> PostedEvents
        {
            get { return _postedEvents; }
        }

        private void Awake()
        {
            if (_instance == null)
            {
                _instance = this;
            }
        }

        private void OnDestroy()
        {
            if (_instance == this)
            {
                _instance = null;
            }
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
