// Stand-in for the engine's PointerEventData: a pointer event such as a click, given to IPointerClickHandler.
namespace UnityEngine.EventSystems
{
    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }
}
