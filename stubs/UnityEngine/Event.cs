// Stand-in for the engine's GUI Event: the event of the current GUI pass; this stand-in runs no GUI passes, so the current event is never a key.
namespace UnityEngine
{
    public class Event
    {
        private static readonly Event _current = new Event();

        public static Event current
        {
            get { return _current; }
        }

        public bool isKey
        {
            get { return false; }
        }
    }
}
