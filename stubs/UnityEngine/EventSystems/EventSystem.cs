// Stand-in for the engine's EventSystem: the object that routes pointer events, reachable as the current one.
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
